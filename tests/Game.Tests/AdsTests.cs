/*
 * Checks the rate-us popup and the ads through the host. It covers when the popup opens against
 * the saved play count, the reward for rating once the player comes back, the downloaded banner
 * and trigger ads with their image cache and saved config, and the fallbacks when the config is
 * broken or gone. It also checks the ads shown after every fifth loss or win. Ad configs and
 * images come from the www folder, which a test can swap for a folder of its own so the download
 * fails or brings back bad data.
 */
using System.Text.RegularExpressions;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// The look block of an open popup with its two buttons, indented under the canvas, so counting
    /// it in the output counts the looks that showed the popup open.
    /// </summary>
    const string Popup = "\n  RateUsPopup (0.00, 0.00, 0.00)\n    btn_yes (0.00, 0.00, 0.00)\n    btn_no (0.00, 0.00, 0.00)\n";

    [Fact]
    public void RateUsOpensOnEveryThirdPlayOnceARunAndNoClosesIt()
    {
        string output = new Game("""{"PlayGameCount":3}""").Run("wait 0.1\nlook\nclick btn_no\nlook\nclick Btn_Play\nwait 0.1\nclick Btn_Back\nwait 0.1\nlook");

        // Each of the three looks prints one Canvas, but only the first shows the popup: No closes
        // it, and coming back to Home from Play later in the same run does not open it again.
        Assert.Equal(1, Game.Count(output, Popup));
        Assert.Equal(3, Game.Count(output, "\nCanvas "));
        // Four plays is not a multiple of three, so no popup opens.
        Assert.DoesNotContain("RateUsPopup", new Game("""{"PlayGameCount":4}""").Run("wait 0.1\nlook"));
    }

    [Fact]
    public void RatingPaysTenHeartsOnlyWhenTheAppComesBackAfterFiveSeconds()
    {
        var game = new Game("""{"PlayGameCount":3}""");
        // Yes opens the store each time, but the first return after one second away pays nothing
        // and leaves the popup open, so Yes is clicked again. Only the five-second absence closes
        // it, pays the hearts and sets RateGame, and after that a new run no longer offers the
        // popup.
        string output = game.Run("wait 0.1\nclick btn_yes\naway 1\nlook\nclick btn_yes\naway 5\nlook");

        Assert.Equal(2, Game.Count(output, "open market://details?id=com.example.runner\n"));
        Assert.Equal(1, Game.Count(output, Popup));
        var save = game.Save;
        Assert.Equal(10, save["HeartCount"].GetValue<int>());
        Assert.True(save["RateGame"].GetValue<bool>());
        Assert.DoesNotContain("RateUsPopup", game.Run("wait 0.1\nlook"));
    }

    [Fact]
    public void AdButtonsShowADownloadedAdAndOpenItsStore()
    {
        var game = new Game();
        string output = game.Run("wait 2\nlook\nclick Ad_Banner\nclick Ad_Trigger");

        // Each ad slot allows two sprite sizes because either downloaded ad can be the one shown.
        Assert.Matches(@"\n  Ad_Banner \(0\.00, 0\.00, 0\.00\) sprite 6[24]0x100\n  Ad_Trigger \(0\.00, 0\.00, 0\.00\) sprite (200x200|180x180)\n", output);
        Assert.Equal(2, Regex.Matches(output, @"open market://details\?id=com\.example\.(blocks|jumper)\n").Count);
        // One image is cached for the banner and one for the trigger.
        Assert.Equal(2, Directory.GetFiles(Path.Combine(game.Data, "ImageCache")).Length);
        Assert.Contains("\"gameKey\": \"jumper\"", game.Pref("_SmallReptileAd_AdData"));
    }

    [Fact]
    public void ABrokenOrMissingConfigFallsBackToTheKeptOneAndOnlyGoodImagesAreCached()
    {
        var game = new Game();
        game.Run("wait 2");
        // Fills the cache with every ad image from the normal www folder, so the next run can draw
        // ads without downloading them.
        foreach (var image in Directory.GetFiles(Path.Combine(Game.Www, "ads-storage.example", "Tuijian", "tupian")))
            File.Copy(image, Path.Combine(game.Data, "ImageCache", Path.GetFileName(image)), true);
        string broken = Directory.CreateTempSubdirectory("www").FullName;
        Directory.CreateDirectory(Path.Combine(broken, "ads-storage.example", "Tuijian", "peizhi"));
        File.WriteAllText(Path.Combine(broken, "ads-storage.example", "Tuijian", "peizhi", "recommd_Android.json"), "not json");

        // This www folder serves only a config that isn't JSON, so the ads must come from the
        // config saved by the earlier run.
        string output = game.Run("wait 2\nlook\nclick Ad_Banner", broken);

        Assert.Matches(@"\n  Ad_Banner \(0\.00, 0\.00, 0\.00\) sprite 6[024]0x100\n", output);
        Assert.Matches(@"open market://details\?id=com\.example\.(blocks|jumper|runner)\n", output);

        foreach (var image in Directory.GetFiles(Path.Combine(game.Data, "ImageCache"))) File.Delete(image);
        // With the cache emptied and a www folder holding nothing, a click still opens a kept ad's
        // store, and because no image could be downloaded, nothing is written to the cache.
        string offline = game.Run("wait 2\nclick Ad_Banner", Directory.CreateTempSubdirectory("www").FullName);

        Assert.Matches(@"open market://details\?id=com\.example\.(blocks|jumper)\n", offline);
        Assert.Empty(Directory.GetFiles(Path.Combine(game.Data, "ImageCache")));
    }

    [Fact]
    public void EveryOtherAdComesUpByWeightButNeverTheGameItself()
    {
        var game = new Game();
        // Ten minutes of game time lets the ads be picked many times. The app's own identifier
        // ends in runner, so a cached runner image would mean the game advertised itself.
        game.Run("wait 600");

        var cached = Directory.GetFiles(Path.Combine(game.Data, "ImageCache"));
        Assert.Contains(cached, f => f.Contains("jumper"));
        Assert.DoesNotContain(cached, f => f.Contains("runner"));
    }

    [Fact]
    public void AnAdWithoutTheInitObjectWarnsAndRemovesItself()
    {
        // Starting at Home skips Init, so the object the ad looks for is missing and its warning
        // is printed.
        Assert.Contains("警告：未找到 CYYGAMES_INIT 组件，请手动添加\n", new Game().Run("wait 0.1", scene: "Home"));
    }

    [Fact]
    public void EveryFifthGameOverShowsAnAd()
    {
        // Level two is unlocked in the save. Each round taps, dies within four seconds and
        // replays, and only the fifth death shows an ad, between the death sound and the button
        // sound.
        string output = new Game("""{"LevelDatas":[{"Unlock":true},{"Unlock":true}]}""")
            .Run(Game.Level(2) + string.Concat(Enumerable.Repeat("tap\nwait 4\nclick Btn_Replay\n", 5)));

        Assert.EndsWith("play AUDIO_DEATH\nad shown\nplay AUDIO_BUTTON\n", output);
        Assert.Equal(1, Game.Count(output, "ad shown"));
    }

    [Fact]
    public void EveryFifthWinShowsAVideoAd()
    {
        // Each round wins level one and replays. Only the fifth win shows the video ad.
        string output = new Game().Run(Game.Level(1) + string.Concat(Enumerable.Repeat("tap\nwait 2\ntap\nwait 3\nclick Btn_Replay\n", 5)));

        Assert.EndsWith("play AUDIO_SUCCESS\nvideo ad shown\nplay AUDIO_BUTTON\n", output);
        Assert.Equal(1, Game.Count(output, "video ad shown"));
    }
}
