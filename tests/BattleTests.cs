/*
 * Runs whole games through text commands ("click", "wait", "quit") and checks the screen lines,
 * currencies, saved prefs and log output of the battle flow: browsing waves, losing, pausing, ads,
 * daily missions and winning. Seed starts a game on a prepared save, Play keeps tapping a card
 * until a wanted line shows, and most tests end by asserting that Errors is zero.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        // A game started on a save: plain PlayerPrefs plus the "Data" blob's int/float keys.
        static Game Seed(object blob, object prefs = null)
        {
            // Each blob property becomes a key/value pair with the value as text, so new {
            // Wave_0__0 = 2 } turns into [{"key":"Wave_0__0","value":"2"}] before Game.Blob packs
            // it under the "Data" pref.
            var p = prefs == null ? new JObject() : JObject.FromObject(prefs);
            var keys = JObject.FromObject(blob).Properties().Select(x => new { key = x.Name, value = x.Value.ToString() });
            p["Data"] = Game.Blob(JsonConvert.SerializeObject(keys));
            return Game.Seeded(p);
        }
        static string Missions(params (string name, int now, int cap)[] m) =>
            JsonConvert.SerializeObject(m.Select(x => new { name = x.name, title = x.name, now = x.now, capecity = x.cap }));
        static string[] Lines(Game g) => g.Screen.Split('\n');
        // Taps the first card every 3 s until the screen shows `until`.
        static void Play(Game g, string until, string card = "CardSelectShower.btn")
        {
            // Each round waits 3 s and then taps, so after 40 rounds, about 120 s of game time,
            // the loop gives up and the assertion below fails.
            for (int i = 0; i < 40 && !g.Screen.Contains(until); i++) { g.Do("wait 3"); g.Do("click " + card); }
            Assert.Contains(until, g.Screen);
        }

        [Fact]
        public void Battle_menu_arrows_browse_the_waves_reached()
        {
            var fresh = new Game();
            fresh.Do("click Battle_btn");
            // A fresh save has reached no earlier wave, so the back arrow starts off.
            Assert.Contains("button MainMenu.prev_btn (off)", Lines(fresh));
            Assert.DoesNotContain("DailyMissionShower", fresh.Screen);     // the tutorial has not reached missions
            fresh.Dispose();
            var game = Seed(new { Wave_0__0 = 2 });
            game.Do("click Battle_btn");
            Assert.Contains("text MainMenu.title_txt: Battle", Lines(game));
            Assert.Contains("button MainMenu.next_btn (off)", Lines(game));
            // The menu opens on the newest wave the seeded save reached, so next is off; one step
            // back turns both arrows on.
            game.Do("click MainMenu.prev_btn");
            Assert.Contains("button MainMenu.next_btn", Lines(game));
            Assert.Contains("button MainMenu.prev_btn", Lines(game));
            game.Do("click MainMenu.start_btn");
            Assert.Contains("text HUD.countEnemy_txt: 9", Lines(game));  // wave 2 of 4 sends 9 enemies
            Assert.Equal(0, game.Errors);
        }

        [Fact]
        public void Own_base_destroyed_shows_game_over_and_pays_the_lose_reward()
        {
            var game = new Game();
            game.Do("click Battle_btn");
            game.Do("click MainMenu.start_btn");
            // With no cards played, 30 s is enough for the enemy to destroy the player's base.
            game.Do("wait 30");
            Assert.Contains("text GameOver_Reward_1.count_Txt: 9", Lines(game));
            game.Do("click GameOver.mainMenu_btn");
            game.Do("wait 8");
            // The 9 coins shown as the lose reward must have been paid by the time the menu is
            // back after the 8 s wait.
            Assert.Equal(509, game.Currency("Coin"));
            Assert.Contains("button MainMenu.prev_btn (off)", Lines(game));
            Assert.Equal(0, game.Errors);
        }

        [Fact]
        public void Pause_stops_the_food_and_leaving_counts_as_a_loss()
        {
            var game = new Game();
            game.Do("click Battle_btn");
            game.Do("click MainMenu.start_btn");
            game.Do("wait 2");
            game.Do("click HUD.pause_btn");
            game.Do("wait 5");
            // Food is 2 after 2 s and still 2 after 5 s paused; 2 more seconds of play bring it to
            // 4, so food grows one per second and only while not paused.
            Assert.Contains("text HUD.food.value_txt: 2", Lines(game));
            game.Do("click HUD.continue_btn");
            game.Do("wait 2");
            Assert.Contains("text HUD.food.value_txt: 4", Lines(game));
            game.Do("click HUD.pause_btn");
            // Leaving from the pause menu goes through the GameOver screen, as a lost battle
            // would.
            game.Do("click HUD.mainMenu_btn");
            game.Do("wait 1");
            Assert.Contains("button GameOver.mainMenu_btn", Lines(game));
        }

        [Fact]
        public void Battle_ads_add_food_and_speed_up()
        {
            var game = new Game();
            game.Do("click Battle_btn");
            game.Do("click MainMenu.start_btn");
            game.Do("wait 1");
            game.Do("click ExtraFood_Ads.button");
            Assert.Contains("text HUD.food.value_txt: 7", Lines(game));   // 2 x the first card's 3 + upgrade index 0
            game.Do("click TimeUp_Ads.button");
            game.Do("wait 2");
            Assert.Contains("text HUD.food.value_txt: 10", Lines(game));  // 3 food in 2 s at 1.5x
            Assert.Contains("Ad: rewarded ad, zone rewarded_extra_food", game.Output);
            Assert.Contains("Ad: rewarded ad, zone rewarded_speed_up", game.Output);
            Assert.Equal(0, game.Errors);
        }

        [Fact]
        public void Spawning_and_defeating_finish_missions_and_destroying_the_enemy_base_wins_the_next_wave()
        {
            // Today's day count since DateTime.MinValue matches the saved mission day, so the
            // seeded missions and their progress are kept.
            var game = Seed(new { Tutorial = 1, Day_DailyMission = (DateTime.Now.Date - DateTime.MinValue).Days },
                new { DailyMissions = Missions(("Spawn_FirtsSoldier", 7, 8), ("Defeat_Enemy", 9, 10), ("Spawn_Units", 0, 15)) });
            game.Do("click Battle_btn");
            Assert.Contains("text DailyMissionShower.name_txt: Spawn_FirtsSoldier 7/8", Lines(game));
            game.Do("click MainMenu.start_btn");
            Assert.Contains("text CardSelectShower.power_txt: 3", Lines(game));
            // One more spawn takes the first mission from 7/8 to 8/8, which shows its claim
            // button.
            Play(game, "button DailyMissionShower.claim_btn");
            game.Do("click DailyMissionShower.claim_btn");
            Assert.Contains("text DailyMissionShower.countDone_txt: 2/3", Lines(game));
            Play(game, "button DailyMissionShower.claim_btn");       // an enemy falls
            game.Do("wait 7");
            Assert.Equal(53, game.Currency("Gem"));
            Play(game, "button Win.mainMenu_btn");
            Assert.Contains("Win_Reward_1.count_Txt", game.Screen);
            Assert.DoesNotContain("sound Sfx_Ambient", game.Screen);   // the base's fall stops the ambient loop
            game.Do("click Win.mainMenu_btn");
            game.Do("wait 8");
            Assert.True(game.Currency("Coin") > 500);
            // After a restart the won wave is still reached, so the battle menu's back arrow is
            // on.
            game = game.Restart();
            game.Do("click Battle_btn");
            Assert.Contains("button MainMenu.prev_btn", Lines(game));
            Assert.Equal(0, game.Errors);
        }

        [Fact]
        public void A_new_day_draws_new_missions()
        {
            // The stored day is at most 28 and so never equals today's day count, which makes the
            // game treat this as a new day.
            var game = Seed(new { Tutorial = 1, Day_DailyMission = DateTime.Now.Day % 28 + 1 },
                new { DailyMissions = Missions(("Spawn_FirtsSoldier", 7, 8), ("Defeat_Enemy", 9, 10), ("Spawn_Units", 3, 15)) });
            game.Do("click Battle_btn");
            Assert.Contains("text DailyMissionShower.countDone_txt: 1/3", Lines(game));
            // The redrawn mission on show starts from zero progress.
            Assert.Matches(@"DailyMissionShower\.name_txt: .* 0/\d+", game.Screen);
            game.Do("quit");
            // After quitting, the saved list holds three missions, all reset to a now of zero.
            var saved = JArray.Parse((string)game.Prefs["DailyMissions"]);
            Assert.Equal(3, saved.Count);
            Assert.All(saved, m => Assert.Equal(0, (int)m["now"]));
        }
    }
}
