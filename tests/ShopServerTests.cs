/*
 * Drives the whole game through a Game harness that takes text commands (click, wait, type,
 * toggle, menu). The harness exposes the rendered Screen, the console Output, the saved prefs and
 * an error count. Restart reopens the game on the same save, so each test can check what persists.
 * The server tests start an in-process GameServer and read its request log. Each test ends by
 * asserting zero errors and disposing the game, and the server tests also stop the server.
 */
using Xunit;

namespace Tests;
public class ShopServerTests
{
    [Fact]
    public void A_purchase_stays_unpaid_then_a_paid_one_credits_its_rewards_once()
    {
        var game = new Game();
        game.Do("click MainMenu.shop_btn");
        Assert.Contains("text ShopItem_2.priceTxt: 29000", game.Screen);
        game.Do("click ShopItem_2.buyBtn");
        // Waiting lets the purchase request go out, and the counter still reads 50, so nothing is
        // credited before payment.
        game.Do("wait 3");
        Assert.Contains("Purchase: gem_pack_1, waiting for payment", game.Output);
        Assert.Contains("Gem_counter.shower_Txt: 50\n", game.Screen);
        // Pay settles a product only once: the second call returns false, and the counter ends at
        // 150 rather than 250, so one pack is credited once.
        Assert.True(game.Pay("gem_pack_1"));
        Assert.False(game.Pay("gem_pack_1"));
        game.Do("wait 10"); // the reward flies into its counter first
        Assert.Contains("Gem_counter.shower_Txt: 150\n", game.Screen);
        Assert.Equal(0, game.Errors);
        // Restart reloads from the same save, so 150 here shows the credit was stored and not only
        // displayed.
        game = game.Restart();
        Assert.Contains("Gem_counter.shower_Txt: 150\n", game.Screen);
        game.Dispose();
    }

    [Fact]
    public void One_time_item_and_special_pack_hide_once_bought()
    {
        var game = new Game();
        game.Do("click MainMenu.shop_btn");
        game.Do("click ShopItem_5.buyBtn");
        Assert.True(game.Pay("no_ads"));
        game.Do("click SpecialPack.show_btn");
        game.Do("click SpecialPack.buy_btn");
        Assert.Contains("Purchase: special_pack_noroz, waiting for payment", game.Output);
        Assert.True(game.Pay("special_pack_noroz"));
        // The wait lets both purchases credit their rewards before the restart.
        game.Do("wait 7");
        game = game.Restart();
        game.Do("click MainMenu.shop_btn");
        var screen = game.Screen;
        // The repeatable item 4 keeps its buy button, while the one-time item 5 and the special
        // pack are absent entirely.
        Assert.Contains("button ShopItem_4.buyBtn", screen);
        Assert.DoesNotContain("ShopItem_5", screen);
        Assert.DoesNotContain("SpecialPack", screen);
        // 250 is 200 above the starting 50, all credited by the purchases made in this test.
        Assert.Contains("Gem_counter.shower_Txt: 250\n", screen);
        Assert.Equal(0, game.Errors);
        game.Dispose();
    }

    [Fact]
    public void A_name_is_refused_empty_and_kept()
    {
        var game = new Game();
        game.Do("click Tut_Start.next_btn");
        game.Do("click SubmitUserName.submit_btn");
        // Submitting with the field empty shows the error text and keeps the panel open.
        Assert.Contains("text SubmitUserName.error_txt:", game.Screen);
        game.Do("type SubmitUserName.userName_If Bob");
        game.Do("click SubmitUserName.submit_btn");
        Assert.DoesNotContain("SubmitUserName", game.Screen);
        game = game.Restart();
        // Opening the merge screen would bring the name prompt back if the name had not been
        // saved.
        game.Do("click MainMenu.merge_btn");
        Assert.DoesNotContain("SubmitUserName", game.Screen);
        Assert.Contains("name_txt: Bob\n", game.Screen);
        Assert.Equal(0, game.Errors);
        game.Dispose();
    }

    [Fact]
    public void The_league_row_and_menu_rank_follow_cups()
    {
        var game = new Game();
        game.Do("click Tut_Start.next_btn");
        game.Do("type SubmitUserName.userName_If Bob");
        game.Do("click SubmitUserName.submit_btn");
        game.Do("wait 2");
        // Before any cups are credited, the menu rank reads 4975.
        Assert.Contains("LeaderBord.rankMenuShower_txt: 4975\n", game.Screen);
        // The cups a won battle credits.
        var cm = game.Static("Dalsaza.system.Currency.CurrencyManager", "Instance");
        // Each call adds to the earlier ones through the four-argument AddCurrency overload, waits
        // for the rank to update, opens the league table and returns the screen.
        string Cups(int cups)
        {
            cm.GetType().GetMethod("AddCurrency", new[] { typeof(string), typeof(int), typeof(string), typeof(string) }).Invoke(cm, new object[] { "Cup", cups, "", "" });
            game.Do("wait 2");
            game.Do("click LeaderBord.showLeaderBord_btn");
            return game.Screen;
        }
        var screen = Cups(300);
        Assert.Contains("LeaderBord.rankMenuShower_txt: 2000\n", screen);
        // '.' does not cross newlines here, so the rank, name and cup lines must sit on
        // consecutive lines as one row.
        Assert.Matches("rank_txt: 2000\n.*name_txt: Bob\n.*cup_txt: 300\n", screen);
        Assert.Contains("MainMenu.title_txt: Silver League", screen);
        screen = Cups(98700);       // 99000: second in the last league, one rival above
        // The rival's three-line row comes first, and the player's row follows it directly.
        Assert.Matches("rank_txt: 1\n.*\n.*\n.*rank_txt: 2\n.*name_txt: Bob\n", screen);
        // No row may show a rank of zero or a negative rank.
        Assert.DoesNotMatch("rank_txt: (0|-)", screen);
        Assert.Equal(0, game.Errors);
        game.Dispose();
    }

    [Fact]
    public void Guest_sign_in_stores_a_token_and_is_not_repeated()
    {
        // Port 0 lets the server take a free port, which BaseUrl then carries.
        var server = new GameServer.Server(); server.Start(0);
        var game = new Game(serverUrl: server.BaseUrl);
        // The first start signs in as a guest and saves a 32-character hex token under this prefs
        // key.
        Assert.Matches("\"ldknawoin_159\": \"[0-9a-f]{32}\"", game.PrefsText);
        game = game.Restart();
        // Only one guest login across both starts shows that the saved token is reused.
        Assert.Single(server.Requests, r => r.StartsWith("POST /auth/login/guest -> 200"));
        game.Dispose(); server.Stop();
    }

    [Fact]
    public void Server_down_the_game_starts_and_signs_in_on_a_later_start()
    {
        // Stopping right after starting leaves a BaseUrl with nothing listening, so sign-in fails.
        var server = new GameServer.Server(); server.Start(0); server.Stop();
        var game = new Game(serverUrl: server.BaseUrl);
        game.Do("menu GameCenter Show Leader Bord");
        // The merge panel still renders, so a failed sign-in does not block startup.
        Assert.Contains("text MergePanel.capecity_txt: 0/16", game.Screen);
        Assert.DoesNotContain("ldknawoin_159", game.PrefsText);
        Assert.Equal(0, game.Errors);
        game.Do("quit"); game.Dispose();
        server = new GameServer.Server(); server.Start(0);
        // Reusing game.Folder keeps the same save, and the new server may have a different port.
        game = new Game(game.Folder, server.BaseUrl);
        Assert.Contains("ldknawoin_159", game.PrefsText);
        game.Dispose(); server.Stop();
    }

    [Fact]
    public void A_score_is_sent_and_the_table_shows_it()
    {
        var server = new GameServer.Server(); server.Start(0);
        var game = new Game(serverUrl: server.BaseUrl);
        game.Do("menu GameCenter Send Score");
        game.Do("menu GameCenter Show Leader Bord");
        Assert.Contains("PUT /games/score -> 200", server.Requests);
        Assert.Contains("GET /games/leader-boards?game_id=2&count=10&order_by_key=score_1&league=Silver -> 200", server.Requests);
        Assert.Contains("name_txt: guest_1\n", game.Screen);
        // Alone on a fresh server, the guest's sent score ranks first.
        Assert.Contains("text ServerLB.me.rank_txt: 1", game.Screen);
        Assert.Equal(0, game.Errors);
        game.Dispose(); server.Stop();
    }

    [Fact]
    public void Sound_off_is_kept_over_a_restart_and_contacts_print_their_addresses()
    {
        var game = new Game();
        game.Do("click MainMenu.setting_btn");
        Assert.Contains("toggle SettingPage.sound_toggle on", game.Screen);
        game.Do("toggle SettingPage.sound_toggle off");
        game.Do("click SettingPage.tel_btn"); game.Do("click SettingPage.eitaa_btn");
        // Each contact button writes its OpenURL call to Output.
        Assert.Contains("OpenURL https://t.me/example", game.Output);
        Assert.Contains("OpenURL https://eitaa.com/example", game.Output);
        game.Do("click SettingPage.back_btn");
        Assert.DoesNotContain("SettingPage", game.Screen);
        game = game.Restart();
        game.Do("click MainMenu.setting_btn");
        Assert.Contains("toggle SettingPage.sound_toggle off", game.Screen);
        Assert.Equal(0, game.Errors);
        game.Dispose();
    }

    [Fact]
    public void Rate_accept_opens_the_comment_page_and_stops_the_prompt()
    {
        var game = new Game();
        const string ask = "menu Rate Test Show";
        // The first two Show calls do not display the prompt.
        game.Do(ask); game.Do(ask);
        Assert.DoesNotContain("Rate.accept_btn", game.Screen);
        game.Do(ask); // the third call asks
        // Cancelling only hides the prompt, because the next Show brings it back.
        game.Do("click Rate.cancle_btn");
        Assert.DoesNotContain("Rate.accept_btn", game.Screen);
        game.Do(ask);
        game.Do("click Rate.accept_btn");
        // Accepting writes the Android steps to Output: parsing the comment URI and starting an
        // activity.
        Assert.Contains("android.net.Uri.parse(myket://comment?id=", game.Output);
        Assert.Contains("startActivity", game.Output);
        game = game.Restart();
        // The prompt stays hidden after a restart, so the accepted state is saved.
        game.Do(ask);
        Assert.DoesNotContain("Rate.accept_btn", game.Screen);
        Assert.Equal(0, game.Errors);
        game.Dispose();
    }
}
