/*
 * Drives the Game through text scripts of wait, click and look commands, then checks the printed
 * scene dump, audio log and save data for the role and level selection screens. Each test builds a
 * Game, optionally from a JSON save string, runs one script and matches substrings or regexes in
 * the returned output.
 */
using Xunit;

public class RoleLevelTests
{
    /// <summary>
    /// Shared prefix that clicks Btn_Role between two short waits, so the role screen is open
    /// before each test's own commands.
    /// </summary>
    const string ToRole = "wait 0.1\nclick Btn_Role\nwait 0.1\n";

    [Fact]
    public void RolesStandInARowAndSlideToThePickUpToTheEnds()
    {
        // Clicking prev at the first role must be refused, and from role 0 four next clicks reach
        // RoleShow4, so the fifth is refused too; wait 3 lets the row finish sliding before look.
        string output = new Game().Run(ToRole + "look\nclick btn_prev\n" + string.Concat(Enumerable.Repeat("click btn_next\n", 5)) + "wait 3\nlook\nclick Btn_Back\nwait 0.1");

        Assert.Contains("  btn_prev (0.00, 0.00, 0.00) not interactable\n", output);
        // At the first role, RoleShow0 is centred with its own material while RoleShow1 stands one
        // unit to the side.
        Assert.Contains("  RoleShow0 (0.00, 0.00, 0.00)\n    body (0.00, 0.00, 0.00) material Role0\n  RoleShow1 (-1.00, 0.00, 0.00)", output);
        Assert.Contains("button btn_prev is not interactable\n", output);
        Assert.Contains("button btn_next is not interactable\n", output);
        Assert.Contains("  btn_next (0.00, 0.00, 0.00) not interactable\n  btn_prev (0.00, 0.00, 0.00)\n", output);
        Assert.Contains("  RoleShow4 (0.00, 0.00, 0.00)", output);
        Assert.Contains("  text_role_name (0.00, 0.00, 0.00) text \"THE AIR\"", output);
        // After Back the output ends with the Home scene and a trailing 0 line.
        Assert.EndsWith("scene Home\n0\n", output);
    }

    [Fact]
    public void LockedRoleShowsItsPriceAndStaysLockedWithTooFewHearts()
    {
        var game = new Game();
        // The default save has no hearts, so pressing Btn_Select on the second role, which costs
        // 10, leaves it locked.
        string output = game.Run(ToRole + "click btn_next\nclick Btn_Select\nwait 2\nlook");

        Assert.Contains("text \"ACTIVATE\"\n  text_price (0.00, 0.00, 0.00) text \"10\"\n  text_coin_count (0.00, 0.00, 0.00) text \"0\"\n"
            + "  text_role_name (0.00, 0.00, 0.00) text \"THE SKY\"\n  image_lock (0.00, 0.00, 0.00)\n  Heaet (0.00, 0.00, 0.00)\n", output);
        // A locked role is drawn with blackMat instead of its own material.
        Assert.Contains("  RoleShow1 (0.00, 0.00, 0.00)\n    body (0.00, 0.00, 0.00) material blackMat", output);
        Assert.DoesNotContain("AUDIO_UNLOCK_ROLE", output);
        Assert.False(game.Save["RoleDatas"][1]["Unlock"].GetValue<bool>());
    }

    [Fact]
    public void ActivateWithEnoughHeartsUnlocksAndSelectWalksThatRoleOnLevel()
    {
        // Exactly 10 hearts matches the price of 10, so activation succeeds.
        var game = new Game("""{"HeartCount":10}""");
        // The first Btn_Select unlocks the role and the second selects it and opens Level.
        string output = game.Run(ToRole + "click btn_next\nclick Btn_Select\nwait 2\nlook\nclick Btn_Select\nwait 0.1\nlook");

        Assert.Contains("play AUDIO_UNLOCK_ROLE\n", output);
        Assert.Contains("text \"SELECT\"\n  text_coin_count", output);
        Assert.Contains("    body (0.00, 0.00, 0.00) material Role1", output);
        Assert.Contains("play AUDIO_SELECT_ROLE\nscene Level\n", output);
        // The regex allows any frame-dependent walk position near x -1 and z 0.9.
        Assert.Matches(@"\nRoleShow1 \(-1\.\d\d, 0\.00, 0\.9\d\) animator WALK\n", output);
        Assert.True(game.Save["RoleDatas"][1]["Unlock"].GetValue<bool>());
        Assert.Equal(1, game.Save["CurRoleIndex"].GetValue<int>());
    }

    [Fact]
    public void LevelButtonsShowLocksAndStarsAndTheCubesPage()
    {
        // Level 1 is unlocked with two stars, level 2 is unlocked without stars, and level 3 stays
        // locked.
        string output = new Game("""{"HeartCount":10,"LevelDatas":[{"StarCount":2,"Unlock":true},{"Unlock":true}]}""")
            .Run("wait 0.1\nclick Btn_Play\nwait 1\nlook\nclick Btn_next\nwait 2\nlook\nclick Btn_next\nclick Btn_prev\nclick Btn_Role");

        Assert.Contains("WHITE (260.00, 740.00, 8.00)\n          Star0 (260.00, 740.00, 8.00)\n          Star1 (260.00, 740.00, 8.00)\n"
            + "    2 (360.00, 740.00, 8.00)\n      Text (360.00, 740.00, 8.00) text \"2\"\n      Stars (360.00, 740.00, 8.00)\n"
            + "        WHITE (360.00, 740.00, 8.00)\n    3 (460.00, 740.00, 8.00) not interactable\n      Text (460.00, 740.00, 8.00) text \"3\"\n    4", output);
        Assert.Contains("  Btn_prev (0.00, 0.00, 0.00) not interactable\n", output);
        // The negative lookahead requires Btn_Role to sit somewhere other than the origin.
        Assert.Matches(@"\n  Btn_Role \((?!0\.00, 0\.00, 0\.00\))", output);
        Assert.Contains("  Text_coin_count (0.00, 0.00, 0.00) text \"10\"", output);
        Assert.Matches(@"\nRoleShow0 \(-1\.\d\d, 0\.00, 0\.\d\d\) animator WALK\n", output);
        Assert.Contains("  Btn_next (0.00, 0.00, 0.00) not interactable\n", output);
        Assert.Contains("\nCube0 (-5.00, 0.00, 0.00)\n", output);
        Assert.Contains(") animator JUMP\n", output);
        // The second Btn_next is refused on the last page, while prev and Role each play the
        // button sound.
        Assert.Contains("button Btn_next is not interactable\nplay AUDIO_BUTTON\nplay AUDIO_BUTTON\nscene Role\n", output);
    }

    [Fact]
    public void LevelButtonOpensThatLevelAndBackGoesHome()
    {
        var game = new Game("""{"LevelDatas":[{"Unlock":true},{"Unlock":true}]}""");
        string output = game.Run(Game.Level(2) + "look");
        Assert.Contains("play AUDIO_SELECT_LEVEL\nscene Play\n", output);
        Assert.Contains("text \"Level  2\"", output);

        // A second script on the same Game checks that Back on level select returns Home.
        Assert.EndsWith("scene Home\n0\n", game.Run("wait 0.1\nclick Btn_Play\nwait 0.1\nclick Btn_Back\nwait 0.1"));
    }
}
