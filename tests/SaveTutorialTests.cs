/*
 * Checks what a save keeps, and how the tutorial, words, sounds, camera shake and currency
 * conversion behave. Blob opens the compressed Data pref with the game's decompressor, called by
 * name inside the run, so tests can read the saved Tutorial value. The first test plays the early
 * tutorial under a comma-decimal culture and quits. It then starts again under the previous
 * culture and compares the six currency counters and the soldier's position.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class SaveTutorialTests
    {
        /// <summary>
        /// Every currency counter line on the screen; the restart test compares these lists as a
        /// whole.
        /// </summary>
        static string[] Counters(string screen) => screen.Split('\n').Where(l => l.Contains("_counter.shower_Txt")).ToArray();

        /// <summary>The int/float blob the game keeps in PlayerPrefs "Data", decompressed by the game's own compressor.</summary>
        static string Blob(Game game)
        {
            var data = JObject.Parse((string)game.Prefs["Data"]);
            return (string)game.Call("Dalsaza.Compress.String.StringCompressor", "DecompressString", (string)data["saveData"]);
        }

        [Fact]
        public void Progress_is_kept_over_a_restart()
        {
            // The previous culture is restored before the second start, so the save is read under
            // a different culture than it was written in.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");     // saved under a comma locale, read under another
            var game = new Game();
            game.Do("click Tut_Start.next_btn");
            game.Do("type SubmitUserName.userName_If Ali");
            game.Do("click SubmitUserName.submit_btn");
            game.Do("click Spiner_btn.spiner_btn");
            game.Do("click Spiner.spin_btn");
            game.Do("wait 5");
            game.Do("click Spiner.hide_btn");
            game.Do("click MergePanel.make_btn");
            // The new soldier's position is read from the screen and dragged to (-1,-2.5), which
            // must survive the restart.
            var at = Regex.Match(game.Screen, @"object Friend at (\S+) (\S+)");
            game.Do($"drag {at.Groups[1]} {at.Groups[2]} -1 -2.5");
            // Two plays spend energy, so its timer is running when the save is written.
            for (int i = 0; i < 2; i++)
                foreach (var c in new[] { "click MergePanel.play_btn", "wait 3", "click MergePanel.back_btn" }) game.Do(c);
            game.Do("click Convert_btn");
            game.Do("wait 8");
            var before = game.Screen;
            Assert.Matches(@"text EnergyTimer\.timer_txt: \d\d:\d\d", before);
            game.Do("quit");
            game.Dispose();
            CultureInfo.CurrentCulture = culture;
            game = new Game(game.Folder);
            var after = game.Screen;
            Assert.Equal(6, Counters(after).Length);
            Assert.Equal(Counters(before), Counters(after));
            Assert.Contains("object Friend at -1 -2.5", after);
            Assert.Contains("text MergePanel.capecity_txt: 1/16", after);
            Assert.DoesNotContain("Tut_Start.next_btn", after);
            // After these steps the saved Tutorial progress is 5.
            Assert.Contains("\"Tutorial\",\"value\":\"5\"", Blob(game));
            Assert.Matches(@"text Spiner_btn\.timer_txt: \d\d:\d\d", after);
            Assert.Matches(@"text EnergyTimer\.timer_txt: \d\d:\d\d", after);
            Assert.Equal(0, game.Errors);
            game.Dispose();
        }

        [Fact]
        public void A_tutorial_step_is_refused_out_of_order_and_an_accepted_one_is_kept()
        {
            var game = new Game();
            Assert.Contains("button Tut_Start.next_btn", game.Screen);
            Assert.DoesNotContain("SubmitUserName", game.Screen);    // the name prompt waits for its own step
            // A click out of tutorial order leaves the start step in place.
            game.Do("click MergePanel.make_btn");
            Assert.Contains("button Tut_Start.next_btn", game.Screen);
            game.Do("click Tut_Start.next_btn");
            Assert.DoesNotContain("Tut_Start.next_btn", game.Screen);
            game.Do("type SubmitUserName.userName_If Ali");
            game.Do("click SubmitUserName.submit_btn");
            Assert.DoesNotContain("SubmitUserName", game.Screen);
            game.Do("quit");
            // Two accepted steps leave Tutorial at 2 in the blob written on quit.
            Assert.Contains("\"Tutorial\",\"value\":\"2\"", Blob(game));
            game.Dispose();
        }

        [Fact]
        public void A_word_is_looked_up_by_its_key()
        {
            var game = new Game();
            Assert.Contains("text Tut_Start.label.text: Continue", game.Screen);
            game.Dispose();
        }

        [Fact]
        public void A_sound_plays_by_id_loops_and_follows_the_sound_toggle()
        {
            var game = new Game();
            game.Do("click Battle_btn");
            game.Do("click MainMenu.start_btn");
            game.Do("wait 3");
            // The added newline makes the check match only a line that ends right after "loop", so
            // a muted line does not pass.
            Assert.Contains("sound Sfx_Ambient_1_5 loop\n", game.Screen + "\n");
            game.Do("click HUD.pause_btn");
            game.Do("click HUD.mainMenu_btn");
            game.Do("click MainMenu.setting_btn");
            game.Do("toggle SettingPage.sound_toggle off");
            Assert.Contains("sound Sfx_Ambient_1_5 loop muted", game.Screen);
            game.Do("toggle SettingPage.sound_toggle on");
            Assert.Contains("sound Sfx_Ambient_1_5 loop\n", game.Screen + "\n");
            game.Dispose();
        }

        [Fact]
        public void The_camera_shakes_back_to_rest_and_the_other_screens_run_clean()
        {
            var game = new Game();
            Assert.Contains("text Version.version_txt: 1.0", game.Screen);
            // The camera is reached through this run's engine type, since the run lives in its own
            // load context.
            dynamic camera = ((dynamic)game.Static("UnityEngine.Camera", "main")).transform;
            object rest = camera.position;
            Assert.Equal("ran Main Camera Shake", game.Do("menu Main Camera Shake"));
            Assert.NotEqual(rest, (object)camera.position);
            game.Do("wait 1");
            // A 1 s wait returns the camera to exactly its rest position.
            Assert.Equal(rest, (object)camera.position);
            Assert.Equal(0, game.Errors);
            game.Dispose();
        }

        [Fact]
        public void Conversion_pays_one_currency_and_credits_another_only_when_affordable()
        {
            var game = new Game();
            // Gem ends at 0 and Coin at 1K: the 50 starting gems become 500 more coins, and
            // presses beyond that change nothing.
            for (int i = 0; i < 6; i++) game.Do("click Convert_btn");
            game.Do("wait 3");
            var screen = game.Screen;
            Assert.Contains("text Gem_counter.shower_Txt: 0", screen);
            Assert.Contains("text Coin_counter.shower_Txt: 1K", screen);
            Assert.Equal(0, game.Errors);
            game.Dispose();
        }
    }
}
