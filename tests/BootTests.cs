/*
 * Checks a fresh start: the merge board with an empty 16-place army, the card button and 500
 * coins. A restart on the same save folder shows the same board. Seeded saves then check that a
 * tutorial value in the compressed Data blob brings the bottom banner, and that a Data value that
 * is not base64 leaves the separate Gem prefs readable with no engine error.
 */
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void Boot_shows_the_merge_board_and_keeps_it_on_a_second_start()
        {
            var game = new Game();
            var screen = game.Screen;
            Assert.Contains("state Game_Merge", screen);
            Assert.Contains("text MergePanel.capecity_txt: 0/16", screen);
            Assert.Contains("button MergePanel.make_btn", screen);
            Assert.Contains("button MainMenu.card_btn", screen);
            Assert.Contains("text Coin_counter.shower_Txt: 500", screen);
            Assert.DoesNotContain("Ad: banner", game.Output);     // the tutorial has not reached the banner's step
            game = game.Restart();
            Assert.Contains("text MergePanel.capecity_txt: 0/16", game.Screen);
            game.Dispose();
        }

        [Fact]
        public void The_banner_shows_from_its_tutorial_step()
        {
            var game = Game.Seeded(new { Data = Game.Blob("[{\"key\":\"Tutorial\",\"value\":\"9\"}]") });   // Sec_GameOver
            Assert.Contains("Ad: banner ad, zone banner_bottom", game.Output);
            game.Dispose();
        }

        [Fact]
        public void A_damaged_save_blob_reads_as_empty_and_the_rest_of_the_save_stays()
        {
            var game = Game.Seeded(new { Data = "{\"saveData\":\"not base64!\"}", currencyMantissa_Gem = "4.56", currencyExponen_Gem = "7" });
            var screen = game.Screen;
            Assert.Contains("button Tut_Start.next_btn", screen);
            // A mantissa of 4.56 and an exponent of 7 give 45,600,000, which the counter shortens
            // to 45.6M.
            Assert.Contains("text Gem_counter.shower_Txt: 45.6M", screen);
            Assert.Equal(0, game.Errors);
            game.Dispose();
        }
    }
}
