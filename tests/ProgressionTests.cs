/*
 * Follows progress across screens and restarts: unlocking and levelling soldiers, evolving stages,
 * moving to the next timeline, cards, energy refill, the prize wheel and achievements. Run sends
 * commands in order and returns the screen after them. Line and Factors pick labelled text lines
 * out of that screen, Money joins every saved currency value so that any change shows, and Left
 * turns a countdown label into seconds. RestartLater quits, moves a saved time back in the prefs
 * file, and starts a new run on the same folder, so the game sees time pass while it was closed.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class ProgressionTests
    {
        static string Run(Game g, params string[] commands) { foreach (var c in commands) g.Do(c); return g.Screen; }
        /// <summary>
        /// Compared as one string, so it detects that some currency changed without saying which
        /// one.
        /// </summary>
        static string Money(Game g) => string.Join(",", g.Prefs.Properties().Where(p => p.Name.StartsWith("currency")).Select(p => p.Value));
        static string Line(string screen, string name) => screen.Split('\n').FirstOrDefault(l => l.StartsWith("text " + name + ": "));
        /// <summary>
        /// String concatenation turns a missing line (null from Line) into an empty part, so the
        /// comparison still runs.
        /// </summary>
        static string Factors(string s) => Line(s, "CardController.hp_txt") + Line(s, "CardController.damage_txt");
        // Seconds left in an "ss:mm" countdown label.
        static int Left(string line) => int.Parse(line[^5..^3]) + 60 * int.Parse(line[^2..]);

        // Quits, moves a saved time back (as if time passed while closed) and starts again.
        static Game RestartLater(Game g, string key, int seconds)
        {
            // Quit writes the save first, so the edit below is applied to the final prefs file.
            g.Do("quit"); g.Dispose();
            var prefs = g.Prefs;
            // The pref holds a JSON-serialized DateTime, so it is deserialized, moved back by the
            // given seconds and serialized again.
            prefs[key] = JsonConvert.SerializeObject(JsonConvert.DeserializeObject<DateTime>((string)prefs[key]).AddSeconds(-seconds));
            File.WriteAllText(Path.Combine(g.Folder, "playerprefs.json"), prefs.ToString());
            return new Game(g.Folder);
        }

        [Fact]
        public void Unlock_a_soldier_buy_an_hp_level_and_evolve()
        {
            var game = new Game();
            // A fresh start shows the first locked soldier priced at 100 coins.
            Assert.Contains("UnlockItem.priceShower.count_Txt: 100", Run(game, "click Battle_btn", "click Upgrade_btn"));
            var s = Run(game, "click UnlockItem.unlock_btn", "click Upgrade_Hp.upgrade_btn", "wait 3");
            Assert.DoesNotContain("UnlockItem.priceShower.count_Txt: 100", s);
            Assert.Contains("text Upgrade_Hp.value_txt: 195", s);
            Assert.Contains("text Upgrade.priceEvolve.count_Txt: 350", Run(game, "click Upgrade.evolation_btn"));   // pays the balance
            // Evolving returns the game to the merge board; the restart then shows the new stage's
            // own values.
            Assert.Contains("state Game_Merge", Run(game, "click Upgrade.evolve_btn"));
            Assert.Equal(0, game.Errors);

            game = game.Restart();
            s = Run(game, "click Battle_btn", "click Upgrade_btn");
            Assert.Contains("text Upgrade_Hp.value_txt: 250", s);      // stage 2: its own levels and unlocks
            Assert.Contains("text UnlockItem.priceShower.count_Txt: 200", s);
            Assert.Contains("button Upgrade.nextTimeline_btn (off)", Run(game, "click Upgrade.evolation_btn"));   // last wave not won
            Assert.Contains("text StageInfo_2.name_txt: T01 S02", Run(game, "click Upgrade.showInfo_btn"));
            Assert.Equal(0, game.Errors);
            game.Dispose();
        }

        [Fact]
        public void Evolve_is_off_while_its_price_is_not_affordable()
        {
            var game = new Game();
            // From the 500 starting coins, two unlocks spend 350 and leave 150, which is under the
            // 300 evolve price.
            var s = Run(game, "click Battle_btn", "click Upgrade_btn", "click UnlockItem.unlock_btn", "click UnlockItem.unlock_btn", "click Upgrade.evolation_btn");
            Assert.Contains("button Upgrade.evolve_btn (off)", s);     // 150 coins left
            Assert.Contains("text Upgrade.priceEvolve.count_Txt: 300", s);
            game.Dispose();
        }

        [Fact]
        public void Buy_one_card_and_upgrade_it()
        {
            var game = new Game();
            // Card stats before any card is owned, to compare against after the buy.
            var before = Run(game, "click MainMenu.card_btn");
            Assert.Contains("text CardController.poolGiveCard.prefab.level_txt: 1", Run(game, "click CardController.buy_1_btn", "wait 3"));
            var s = Run(game, "click CardController.giveClose_btn", "click CardController.poolShower.prefab.btn");
            Assert.Contains("text CardInfo.level_txt: 1", s);
            // Owning a level 1 card changes the HP and damage lines.
            Assert.NotEqual(Factors(before), Factors(s));
            var after = Run(game, "click CardInfo.upgrade_btn");
            Assert.Contains("text CardInfo.level_txt: 2", after);
            Assert.Contains("button CardInfo.upgrade_btn (off)", after);    // level 2 needs 3 copies
            Assert.NotEqual(Factors(s), Factors(after));
            game.Do("click Battle_btn");          // the battle menu writes what the card screen changed
            game = game.Restart();
            // The level reached before the restart comes back from the save.
            Assert.Contains("text CardController.poolShower.prefab.level_txt: 2", Run(game, "click MainMenu.card_btn"));
            Assert.Equal(0, game.Errors);
            game.Dispose();
        }

        [Fact]
        public void Energy_refills_with_time_also_while_closed_and_is_bought_full()
        {
            var game = new Game();
            // One play takes 5 of the 20 starting energy, leaving 15; a 60 s wait adds one, so
            // each refill step is 60 s.
            Assert.Contains("text Energy_counter.shower_Txt: 15", Run(game, "click MergePanel.play_btn", "wait 2", "click MergePanel.back_btn", "wait 3"));
            Assert.Contains("text Energy_counter.shower_Txt: 16", Run(game, "wait 60"));
            game = RestartLater(game, "Time", 150);        // 2.5 periods away
            Assert.Contains("text Energy_counter.shower_Txt: 18", Run(game, "resume", "wait 3"));   // focus on start counts them once
            // Filling brings energy to 20 and the Gem counter from 50 to 30, so this fill costs 20
            // gems.
            var s = Run(game, "click EnergySystem.openPanel", "click EnergyPage.fill_btn", "wait 3");
            Assert.Contains("text Energy_counter.shower_Txt: 20", s);
            Assert.Contains("text Gem_counter.shower_Txt: 30", s);
            Assert.Equal(0, game.Errors);
            game.Dispose();
        }

        [Fact]
        public void Ten_cards_draw_ten_and_spending_all_gems_makes_the_energy_page_open_the_shop()
        {
            var game = new Game();
            // Ten cards take 45 of the 50 starting gems, leaving 5.
            var s = Run(game, "click MainMenu.card_btn", "click CardController.buy_10_btn", "wait 6");
            Assert.Equal(10, s.Split('\n').Count(l => l.StartsWith("text CardController.poolGiveCard.prefab.title_txt")));
            Assert.Contains("button CardController.buy_10_btn (off)", s);    // 5 gems left
            // One more card spends the last gems; after a play, the energy page has no shop item
            // at first, and with no gems the fill button opens the shop.
            s = Run(game, "click CardController.buy_1_btn", "click MainMenu.mainMenu_btn", "click MergePanel.play_btn", "wait 2",
                "click MergePanel.back_btn", "click EnergySystem.openPanel");
            Assert.DoesNotContain("ShopItem_1.buyBtn", s);
            s = Run(game, "click EnergyPage.fill_btn", "wait 3");
            Assert.Contains("text ShopItem_2.priceTxt: 29000", s);
            Assert.Contains("text Energy_counter.shower_Txt: 15", s);
            game.Do("click ShopItem_2.buyBtn");     // starts a purchase, which stays unpaid
            // Pay returns true only when a purchase is pending, so this shows that buyBtn started
            // one for gem_pack_1.
            Assert.True(game.Pay("gem_pack_1"));
            game.Dispose();
        }

        [Fact]
        public void Wheel_spins_free_then_by_video_and_counts_down()
        {
            var game = new Game();
            // All currency values before the free spin.
            var money = Money(game);
            var s = Run(game, "click Spiner_btn.spiner_btn", "click Spiner.spin_btn", "wait 5");
            Assert.Contains("text Spiner.spinBtn_txt: ویدیو ببین", s);
            // Reads the countdown before and after a 10 s wait; a drop of 9 to 11 s allows for
            // timing around the prize flight.
            int left = Left(Line(s, "Spiner.title_txt"));
            Assert.InRange(left - Left(Line(Run(game, "wait 10"), "Spiner.title_txt")), 9, 11);   // the prize flies in for 6 s
            // money is reassigned inside the assertion, so the next comparison uses the amounts
            // after the first prize.
            Assert.NotEqual(money, money = Money(game));
            // The second spin is paid by a rewarded video; afterwards the button stays off until
            // the countdown ends.
            s = Run(game, "click Spiner.spin_btn", "wait 11");
            Assert.Contains("button Spiner.spin_btn (off)", s);
            Assert.NotEqual(money, Money(game));
            Assert.Contains("Ad: rewarded ad, zone wheel-video", game.Output);
            // After hiding, the menu button shows between 560 and 580 s left of the wait.
            Assert.InRange(Left(Line(Run(game, "click Spiner.hide_btn", "wait 1"), "Spiner_btn.timer_txt")), 560, 580);
            Assert.Equal(0, game.Errors);

            game = RestartLater(game, "OldTimeSpiner", 601);     // the wait ran out while closed
            Assert.Contains("text Spiner_btn.timer_txt: آماده", Run(game, "wait 1"));
            game.Dispose();

            // Only the last package (Coin_1000) has a chance: it is the prize.
            game = new Game();
            // Finds the live wheel among this run's types and sets every package's Chance to 0
            // except the last, so the weighted pick can only return that package.
            var wheel = game.Type("UnityEngine.Object").GetMethod("FindObjectOfType").MakeGenericMethod(game.Type("Dalsaza.system.Spiner.Spiner")).Invoke(null, new object[] { true });
            var packages = (Array)wheel.GetType().GetField("packages").GetValue(wheel);
            for (int i = 0; i < packages.Length; i++)
                packages.GetValue(i).GetType().GetField("Chance").SetValue(packages.GetValue(i), i == packages.Length - 1 ? 1 : 0);
            Run(game, "click Spiner_btn.spiner_btn", "click Spiner.spin_btn", "wait 15");
            // 500 starting coins plus the 1000-coin prize make 1500.
            Assert.Equal(1500, game.Currency("Coin"));
            game.Dispose();
        }

        [Fact]
        public void Achievement_progresses_and_is_claimed_for_the_next_level()
        {
            var game = new Game();
            var s = Run(game, "click Achivment_btn");
            // A fresh start already shows 10 against a target of 5, yet the button is off on the
            // first open; opening the menu again lets the claim go through.
            Assert.Contains("text AchievementUI.poolUi.prefab.value_txt: 10/5", s);
            Assert.Contains("button AchievementUI.poolUi.prefab.giveReward_btn (off)", s);
            s = Run(game, "click Achivment_btn", "click AchievementUI.poolUi.prefab.giveReward_btn", "wait 3");
            // The claim pays 200 coins (500 to 700), and the next level's target of 10 shows 25
            // progress.
            Assert.Contains("text Coin_counter.shower_Txt: 700", s);
            Assert.Contains("text AchievementUI.poolUi.prefab.value_txt: 25/10", s);
            game = game.Restart();
            Assert.Contains("text AchievementUI.poolUi.prefab.value_txt: 25/10", game.Screen);
            Assert.Equal(0, game.Errors);
            game.Dispose();

            // The last level claimed: more progress readies no reward.
            game = Game.Seeded(new { Achivment_Achivment_Test_01 = "{\"now\":100,\"level\":3,\"finish\":true,\"readyReward\":false}" });
            // Level 3 with finish true and readyReward false keeps the button off even with
            // progress at 100.
            Assert.Contains("button AchievementUI.poolUi.prefab.giveReward_btn (off)", Run(game, "click Achivment_btn"));
            game.Dispose();
        }

        [Fact]
        public void Last_stage_after_the_last_wave_travels_to_the_next_timeline()
        {
            // On the last stage with its last wave won, holding this many thousand coins.
            static Game LastStage(string coins) => Game.Seeded(new { Data = Game.Blob("[{\"key\":\"Stage_0\",\"value\":\"1\"},{\"key\":\"EndWave_0__1\",\"value\":\"1\"}]"),
                currencyMantissa_Coin = coins, currencyExponen_Coin = "3" });
            // Travel path: battle menu, upgrade, evolution page, then the next timeline button.
            string[] travel = { "click Battle_btn", "click Upgrade_btn", "click Upgrade.evolation_btn", "click Upgrade.nextTimeline_btn", "wait 2" };
            var game = LastStage("0.999");      // below the evolve price of 1000: nothing paid, no travel
            // 0.999 × 10^3 = 999 coins stay unpaid and the stage info still shows the same stage.
            Assert.Contains("text Coin_counter.shower_Txt: 999", Run(game, travel));
            Assert.Contains("text StageInfo_2.name_txt: T01 S02", Run(game, "click Upgrade.showInfo_btn"));
            game.Dispose();
            // 1.2 × 10^3 = 1200 coins cover the 1000 price, and the counter drops to 0 because the
            // whole balance is paid.
            game = LastStage("1.2");
            var s = Run(game, travel);
            Assert.Contains("text Coin_counter.shower_Txt: 0", s);     // pays the balance
            for (int i = 0; i < 2; i++)      // there and after a restart
            {
                if (i == 1) game = game.Restart();
                // After the travel, the first stage reads T02 S01 and unlocks cost 400.
                s = Run(game, "click Battle_btn", "click Upgrade_btn", "click Upgrade.showInfo_btn");
                Assert.Contains("text StageInfo_1.name_txt: T02 S01", s);
                Assert.Contains("text UnlockItem.priceShower.count_Txt: 400", s);   // timeline 2's soldiers
                Assert.Equal(0, game.Errors);
            }
            game.Dispose();
        }
    }
}
