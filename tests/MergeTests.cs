/*
 * Drives the merge board with typed commands on seeded saves, then reads results from the screen
 * text and the saved prefs. Army writes the saved army "Merge_01" as a JSON list of names and grid
 * positions. Saved reads it back sorted, Cur turns saved currencies into numbers, and Ads counts
 * ad lines in the output. Fight leads from the board into a running fight. The tests cover buying,
 * a full army, dragging to merge or move, tier upgrades, energy and enemy-change costs, won and
 * lost fight rewards with their ads, and the remote MergeOpen rule.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class MergeTests
    {
        /// <summary>
        /// Saved soldier names to compare against, so merging two Sword1 shows up in the save as
        /// one Sword2.
        /// </summary>
        const int Sword1 = 2039, Sword2 = 2042, Sword3 = 2045, Sword6 = 2054;

        // The saved army "Merge_01" on a grid from (-2.2,-0.8), 0.45 apart in x, 0.7 in y.
        static string Army(params int[] names) => JsonConvert.SerializeObject(names.Select((n, i) =>
            new { name = n, pos = new { x = -2.2 + 0.45 * (i % 4), y = -0.8 - 0.7 * (i / 4) } }));
        /// <summary>
        /// Sorting makes the comparison independent of the order in which the game writes its
        /// soldiers.
        /// </summary>
        static int[] Saved(Game g) => JArray.Parse((string)g.Prefs["Merge_01"]).Select(s => (int)s["name"]).OrderBy(n => n).ToArray();
        static double[] Cur(Game g, params string[] names) => names.Select(g.Currency).ToArray();
        /// <summary>
        /// Counts output lines starting with "Ad: " plus the kind, so each shown ad of that kind
        /// counts once.
        /// </summary>
        static int Ads(Game g, string kind) => g.Output.Split('\n').Count(l => l.StartsWith("Ad: " + kind));
        static void Fight(Game g, int seconds)
        {
            // Play followed by a 2 s wait opens the match screen, and only then does
            // startFigth_btn begin the fight; the assertion stops the test if the fight state was
            // not reached.
            g.Do("click MergePanel.play_btn"); g.Do("wait 2");
            g.Do("click MergePanel.startFigth_btn");
            Assert.Contains("state GamePlay_Merge", g.Screen);
            g.Do("wait " + seconds);
        }

        [Fact]
        public void Buy_pays_and_places_a_soldier_until_too_poor()
        {
            // Five gems buy exactly one soldier: the saved Gem drops to 0 and make_btn turns off,
            // so the price is 5.
            var g = Game.Seeded(new { currencyMantissa_Gem = "5", currencyExponen_Gem = "0" });
            Assert.DoesNotContain("MergeNewShower.title_txt", g.Screen);
            g.Do("click MergePanel.make_btn");
            var s = g.Screen;
            Assert.Contains("capecity_txt: 1/16", s);
            Assert.Contains("text MergeNewShower.title_txt: T03 S01", s);
            Assert.Contains("button MergePanel.make_btn (off)", s);
            Assert.Equal(new[] { 0.0 }, Cur(g, "Gem"));
            Assert.Equal(0, g.Errors);
        }

        [Fact]
        public void Full_army_refuses_and_pays_nothing()
        {
            // Sixteen soldiers fill all 16 places; with no Gem keys seeded, the saved Gem stays at
            // the starting 50, so the refused buy took nothing.
            var g = Game.Seeded(new { Merge_01 = Army(Enumerable.Repeat(Sword1, 16).ToArray()) });
            g.Do("click MergePanel.make_btn");
            Assert.Contains("capecity_txt: 16/16", g.Screen);
            Assert.Equal(new[] { 50.0 }, Cur(g, "Gem"));
        }

        [Fact]
        public void Weighted_category_pick_stays_in_range()
        {
            // 1000 gems pay for all 16 buys; every pick must be one of the three names from Sword1
            // to Sword1 + 2.
            var g = Game.Seeded(new { currencyMantissa_Gem = "1", currencyExponen_Gem = "3" });
            for (int i = 0; i < 16; i++) g.Do("click MergePanel.make_btn");
            Assert.Contains("capecity_txt: 16/16", g.Screen);
            Assert.All(Saved(g), n => Assert.InRange(n, Sword1, Sword1 + 2));
            Assert.Equal(0, g.Errors);
        }

        [Fact]
        public void Drag_merges_equal_soldiers_moves_and_keeps_the_last_tier()
        {
            // Army places the soldiers in a grid: index 0 at (-2.2,-0.8), 1 at (-1.75,-0.8), 2 at
            // (-1.3,-0.8) and 3 at (-0.85,-0.8). Dragging 0 onto 1 merges the two Sword1 into one
            // Sword2 and leaves 3 soldiers.
            var g = Game.Seeded(new { Merge_01 = Army(Sword1, Sword1, Sword6, Sword6) });
            g.Do("drag -2.2 -0.8 -1.75 -0.8");
            Assert.Contains("capecity_txt: 3/16", g.Screen);
            Assert.Contains("MergeNewShower.title_txt: T03 S02 S1", g.Screen);
            // Dragging one Sword6 onto the other keeps the count at 3, so the last tier does not
            // merge.
            g.Do("drag -1.3 -0.8 -0.85 -0.8");
            Assert.Contains("capecity_txt: 3/16", g.Screen);
            // Moves the merged Sword2, now at (-1.75,-0.8), to an empty spot; after the restart,
            // both its new position and the names must come back from the save.
            g.Do("drag -1.75 -0.8 -1 -3");
            g = g.Restart();
            Assert.Contains("object Friend at -1 -3", g.Screen);
            Assert.Equal(new[] { Sword2, Sword6, Sword6 }, Saved(g));
        }

        [Fact]
        public void Upgrade_raises_the_tier_and_closing_replaces_lower_soldiers()
        {
            // With Sword1 and Sword3 in the army, one Sword upgrade then closing the panel saves
            // Sword2 and Sword3: only the soldier below the new tier is replaced.
            var g = Game.Seeded(new { Merge_01 = Army(Sword1, Sword3) });
            g.Do("click MainMenu.upgrade_btn");
            Assert.Contains("MergeUpgrade_Cannon.price.count_Txt: 100", g.Screen);
            g.Do("click MergeUpgrade_Sword.upgrade_btn");
            Assert.Contains("MergeUpgrade_Sword.price.count_Txt: 250", g.Screen);
            g.Do("click MergeUpgradePanel.close_btn");
            Assert.DoesNotContain("MergeUpgradePanel.close_btn", g.Screen);
            Assert.Equal(new[] { Sword2, Sword3 }, Saved(g));
            Assert.Equal(0, g.Errors);
        }

        [Fact]
        public void Play_pays_energy_shows_the_match_and_opens_the_energy_page_when_short()
        {
            // Nine energy pays one play, leaving 4, so a play costs 5. The second press cannot be
            // paid, so it opens the energy page and the board's make button stays shown.
            var g = Game.Seeded(new { currencyMantissa_Energy = "9", currencyExponen_Energy = "0" });
            g.Do("click MergePanel.play_btn"); g.Do("wait 2");
            var s = g.Screen;
            Assert.Contains("MergePanel.cupEnemy_txt: 20", s);
            Assert.DoesNotContain("MergePanel.make_btn", s);
            Assert.Equal(new[] { 4.0 }, Cur(g, "Energy"));
            g.Do("click MergePanel.back_btn");
            g.Do("click MergePanel.play_btn"); g.Do("wait 2");
            Assert.Contains("button EnergyPage.fill_btn", g.Screen);
            Assert.Contains("button MergePanel.make_btn", g.Screen);
        }

        [Fact]
        public void Change_enemy_pays_and_rolls_a_new_army_while_affordable()
        {
            // Fifteen Merge_Currency pays for the first change and leaves 5. The second pass
            // repeats the same checks after 5 no longer covers another change.
            var g = Game.Seeded(new { currencyMantissa_Merge_Currency = "1.5", currencyExponen_Merge_Currency = "1" });
            g.Do("click MergePanel.play_btn"); g.Do("wait 2");
            for (int i = 0; i < 2; i++)
            {
                g.Do("click MergePanel.change_enemy_btn"); g.Do("wait 2");
                Assert.Contains("MergePanel.cupEnemy_txt: 40", g.Screen);
                Assert.Equal(new[] { 5.0 }, Cur(g, "Merge_Currency"));
            }
        }

        [Fact]
        public void Won_fight_claimed_with_X2_credits_rewards_and_the_video()
        {
            // 20 Gem and 40 Cup plus rewards paid as three icons of a third each leave floating-point residue.
            var g = Game.Seeded(new { Merge_01 = Army(Sword3, Sword3, Sword3, Sword3, Sword3),
                currencyMantissa_Gem = "2", currencyExponen_Gem = "1", currencyMantissa_Cup = "4", currencyExponen_Cup = "1" });
            // Five Sword3 against the first enemy win within 12 s of fighting.
            Fight(g, 12);
            var s = g.Screen;
            Assert.Contains("button Win.mainMenu_btn", s);
            Assert.Contains("MergePanel.reward_txt: 1", s);
            Assert.Contains("Win_Reward_1.count_Txt: 31", s);   // the win reward and the coin collected
            // Claims the doubled reward through a video, which must add exactly one rewarded ad
            // and no interstitial.
            g.Do("click Win_Ads.button");
            g.Do("click Win.mainMenu_btn"); g.Do("wait 20");
            s = g.Screen;
            Assert.Contains("capecity_txt: 5/16", s);
            Assert.Contains("Gem_counter.shower_Txt: 30", s);
            Assert.Contains("Cup_counter.shower_Txt: 60", s);
            // Coin rises from the starting 500 to 600, Gem from 20 to 30 and Cup from 40 to 60.
            // The exact matches hold because Currency rounds each amount to 6 decimals.
            Assert.Equal(new[] { 600.0, 231, 30, 60 }, Cur(g, "Coin", "Merge_Currency", "Gem", "Cup"));
            Assert.Equal(1, Ads(g, "rewarded"));
            Assert.Equal(0, Ads(g, "interstitial"));
            Assert.Equal(0, g.Errors);
        }

        [Fact]
        public void Lost_fight_claims_the_lose_reward_and_every_second_claim_shows_an_interstitial()
        {
            // Tutorial at its end (past Three_GameOver, when interstitials start); 1000 cups make a strong enemy.
            var g = Game.Seeded(new { Level_Stater = 5, currencyMantissa_Cup = "1", currencyExponen_Cup = "3", Merge_01 = Army(Sword1),
                Data = Game.Blob("[{\"key\":\"Tutorial\",\"value\":\"16\"}]") });
            // Each lost claim adds 3 Gem and takes 10 Cup, so after claim i Gem is 50 + 3i and Cup
            // is 1000 - 10i. The interstitial count lags by one: none after the first claim, one
            // after the second.
            for (int i = 1; i <= 2; i++)
            {
                Fight(g, 15);
                Assert.Contains("GameOver_Reward_3.count_Txt: -10", g.Screen);
                g.Do("click GameOver.mainMenu_btn"); g.Do("wait 8");
                Assert.Contains("capecity_txt: 1/16", g.Screen);
                Assert.Equal(new[] { 50.0 + 3 * i, 1000 - 10 * i }, Cur(g, "Gem", "Cup"));
                Assert.Equal(i - 1, Ads(g, "interstitial"));
            }
            // A third loss is claimed through the video. Coin ends at 600, 100 above the starting
            // 500, matching the reward shown.
            Fight(g, 15);
            g.Do("click GameOver_Ads.button");
            Assert.Contains("GameOver_Reward_3.count_Txt: 100", g.Screen);   // the video reward that the claim credits
            g.Do("click GameOver.mainMenu_btn"); g.Do("wait 8");
            Assert.Equal(new[] { 600.0 }, Cur(g, "Coin"));
            Assert.Equal(0, g.Errors);
        }

        [Fact]
        public void Remote_MergeOpen_picks_the_rule_that_locks_the_button()
        {
            // With MergeOpen at 2 the unlock button is off and a click is refused; a fresh start
            // with 0 lets the same click through.
            var g = new Game(remoteConfigs: "{\"MergeOpen\":\"2\"}");
            Assert.Contains("button UnlockMerge.btn (off)", g.Screen);
            Assert.Contains("not interactable", g.Do("click UnlockMerge.btn"));
            g = new Game(remoteConfigs: "{\"MergeOpen\":\"0\"}");
            Assert.Contains("clicked", g.Do("click UnlockMerge.btn"));
        }
    }
}
