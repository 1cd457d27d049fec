/*
 * Checks start-up and the Home screen through the host's printed output. It covers Init loading
 * Home while Init's kept objects stay, the music, rate and role buttons, and a fresh save being
 * filled and then read back by a second run of the same Game.
 */
using Xunit;

public class HomeTests
{
    [Fact]
    public void StartsInInitThenLoadsHomeKeepingTheInitObjects()
    {
        string output = new Game().Run("wait 1\nlook");

        // The two UPDATE lines come while Init fills a fresh save; the last test shows they are
        // not printed once a save exists.
        Assert.StartsWith("scene Init\nROLE UPDATE:5\nLEVEL UPDATE:4\nscene Home\nplay MUSIC_HOME\n", output);
        Assert.Contains("\nResource (", output);
        Assert.Contains("\nMusic (0.00, 0.00, 0.00) audio MUSIC_HOME playing\nSound (", output);
        Assert.Contains("\nCYYGAMES_INIT (", output);
        Assert.Contains("\nRoleShow0 (0.00, -0.05, 0.00)\n  body (0.00, -0.05, 0.00) material Role0", output);
        Assert.DoesNotContain("Screen_Init", output);
    }

    [Fact]
    public void MusicButtonPausesTheMusicAndSkipsSounds()
    {
        string output = new Game().Run("wait 0.1\nclick Btn_Music\nlook\nclick Btn_Play");

        Assert.Contains("audio MUSIC_HOME paused", output);
        Assert.Contains("  Btn_Music (0.00, 0.00, 0.00)\n    btn_music_off", output);
        Assert.DoesNotContain("btn_music_on", output);
        Assert.DoesNotContain("play AUDIO_BUTTON", output);
        Assert.EndsWith("scene Level\n", output);
    }

    [Fact]
    public void RateOpensTheStoreAndRoleLoadsRole()
    {
        string output = new Game().Run("wait 0.1\nclick Btn_Rate\nclick Btn_Role");

        Assert.Contains("open market://details?id=com.example.runner\nplay AUDIO_BUTTON\nscene Role\n", output);
    }

    [Fact]
    public void FreshSaveIsFilledAndReadBackAndHeartsForALockedRoleShakeTheRoleButton()
    {
        var game = new Game();
        // With the fresh save the Role button prints at the origin.
        Assert.Contains("  Btn_Role (0.00, 0.00, 0.00)\n", game.Run("wait 1\nlook"));
        var save = game.Save;
        Assert.Equal(5, save["RoleDatas"].AsArray().Count);
        Assert.Equal(4, save["LevelDatas"].AsArray().Count);

        // With ten hearts and the roles still locked, the Role button no longer prints at the
        // origin, which is how its shake shows in a look.
        save["HeartCount"] = 10;
        game.Save = save;
        string output = game.Run("wait 1\nlook");

        Assert.DoesNotContain("UPDATE", output);
        Assert.DoesNotContain("  Btn_Role (0.00, 0.00, 0.00)\n", output);
    }
}
