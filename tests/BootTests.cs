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
            game = game.Restart();
            Assert.Contains("text MergePanel.capecity_txt: 0/16", game.Screen);
            game.Dispose();
        }
    }
}
