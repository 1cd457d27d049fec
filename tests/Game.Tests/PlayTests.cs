/*
 * Plays levels one to four through the host and checks the printed scenes and sounds, the look
 * output of positions, texts and animations, and the save written afterwards. Each script opens a
 * level from Home with Game.Level and then mixes taps with waits that advance game time: the first
 * tap starts the run and later taps turn the runner. Unlocked seeds a save in which all four
 * levels can be chosen.
 */
using System.Text.RegularExpressions;
using Xunit;

public class PlayTests
{
    const string Unlocked = """{"LevelDatas":[{"Unlock":true},{"Unlock":true},{"Unlock":true},{"Unlock":true}]}""";
    /// <summary>
    /// Wins level one: the first tap starts the run, the tap two seconds later answers the help tip
    /// by turning toward the goal, and three more seconds let the win finish.
    /// </summary>
    const string WinTutorial = "tap\nwait 2\ntap\nwait 3\n";

    /// <summary>
    /// Returns each match's text in output order, so a test can compare the nth printed line of a
    /// kind; with no match it returns an empty array.
    /// </summary>
    static string[] Lines(string output, string pattern) => Regex.Matches(output, pattern).Select(m => m.Value).ToArray();

    [Fact]
    public void PlayOpensOnTheIntroAndTheFirstTapStartsTheRun()
    {
        string output = new Game().Run(Game.Level(1) + "wait 1\nlook\ntap\nwait 1\nlook");

        Assert.Contains("scene Play\nplay MUSIC_GAME\n", output);
        Assert.Contains("  Menu_LevelShow (0.00, 0.00, 0.00)\n    Text_level_string (0.00, 0.00, 0.00) text \"Level  1\"\n", output);
        Assert.Contains("\nRolePlay0 (0.50, 1.00, -2.00)\n", output);
        Assert.Contains("  Menu_Play (0.00, 0.00, 0.00)\n    Text_play_move_time (0.00, 0.00, 0.00) text \"1.0s\"\n"
            + "    Text_play_eat_heart (0.00, 0.00, 0.00) text \"0/0\"\n", output);
        // One second after the first tap the runner has moved from z -2 to 3.08 and from height 1
        // down to 0.75, with the run animation playing.
        Assert.Contains("\nRolePlay0 (0.50, 0.75, 3.08) animator RUN\n", output);
    }

    [Fact]
    public void TutorialHelpFreezesTheGameUntilATapTurnsTowardTheGoal()
    {
        var game = new Game();
        string output = game.Run(Game.Level(1) + "tap\nwait 2\nlook\nwait 1\nlook\ntap\nwait 3\nlook\nclick Btn_Next");

        Assert.Contains("play AUDIO_HELP_TIP\n", output);
        Assert.Contains("  Menu_Help (0.00, 0.00, 0.00)\nScreenControl", output);
        // The runner prints at z 4.58 in two looks a second apart, which shows that the help menu
        // stopped the run.
        Assert.Equal(2, Lines(output, @"\nRolePlay0 \(0\.50, 0\.75, 4\.58\) animator RUN").Length);
        Assert.Contains("play AUDIO_TURN_BODY\nplay AUDIO_SUCCESS\n", output);
        // Three stars at 3.4 of 20 seconds and no hearts pay three coins, the same 3 that the save
        // then holds as HeartCount.
        Assert.Contains("    Star0 (0.00, 0.00, 0.00)\n    Star1 (0.00, 0.00, 0.00)\n    Star2 (0.00, 0.00, 0.00)\n"
            + "    Text_time (0.00, 0.00, 0.00) text \"3.4/20.0\"\n    Text_herat (0.00, 0.00, 0.00) text \"0/0\"\n"
            + "    Text_win_coin_count (0.00, 0.00, 0.00) text \"3\"\n", output);
        Assert.Contains("\nRolePlay0 (11.08, 0.75, 4.58) audio AUDIO_SUCCESS playing animator JUMP\n", output);
        Assert.EndsWith("scene Level\n", output);
        var save = game.Save;
        Assert.Equal(3, save["HeartCount"].GetValue<int>());
        Assert.Equal(3, save["LevelDatas"][0]["StarCount"].GetValue<int>());
        Assert.True(save["LevelDatas"][1]["Unlock"].GetValue<bool>());
        Assert.Equal(1, save["PlayGameCount"].GetValue<int>());
    }

    [Fact]
    public void ReplayResetsTheLevelAndASecondWinWithoutABetterRecordPaysNothing()
    {
        var game = new Game();
        string output = game.Run(Game.Level(1) + WinTutorial + "click Btn_Replay\nwait 0.1\nlook\n" + WinTutorial + "look");

        Assert.Contains("text \"Level  1\"\n", output);
        Assert.Contains("\nRolePlay0 (0.50, 1.00, -2.00) audio AUDIO_SUCCESS playing animator idle@loop\n", output);
        Assert.Contains("  HELP (0.50, 1.25, 5.00)\n", output);
        // No look follows the first win, so the first Menu_Win block in the output comes from the
        // final look after the second win, and its coin count must be 0.
        Assert.EndsWith("    Text_win_coin_count (0.00, 0.00, 0.00) text \"0\"\n", Lines(output, @"(?s)Menu_Win.*?text ""\d""\n")[0]);
        var save = game.Save;
        Assert.Equal(3, save["HeartCount"].GetValue<int>());
        Assert.Equal(0, save["LevelDatas"][0]["RemainCoinCount"].GetValue<int>());
        // The replay counts as a play too, so two runs of the level make PlayGameCount 2.
        Assert.Equal(2, save["PlayGameCount"].GetValue<int>());
    }

    [Fact]
    public void HeartsCountAndVanishAndTheDoorPlateSinksTheDoor()
    {
        var game = new Game(Unlocked);
        string output = game.Run(Game.Level(2) + "tap\nwait 0.8\nlook\nwait 1\nlook\nwait 1\ntap\nwait 3\nlook");

        // Shortly after starting, the runner has taken the heart at z 1, so the counter reads 1/2
        // and only the heart at z 3 is still printed.
        Assert.Contains("text \"1/2\"\n", output);
        Assert.Contains("\n  HEART (0.50, 1.25, 3.00)\n", output);
        Assert.DoesNotContain("\n  HEART (0.50, 1.25, 1.00)\n", output);
        Assert.Contains("play AUDIO_EAT_HEART\nplay AUDIO_OPEN_DOOR\n", output);
        // Once the runner reaches the plate at z 5, the door at z 10 prints at height -0.5, sunk
        // below the track.
        Assert.Contains("    Plate (0.50, 0.80, 5.00) audio AUDIO_OPEN_DOOR playing\n    DOOR (0.50, -0.50, 10.00)\n", output);
        Assert.Contains("    Text_herat (0.00, 0.00, 0.00) text \"2/2\"\n", output);
        Assert.Contains("    Star2 (0.00, 0.00, 0.00)\n", output);
        // Winning level two unlocks the third entry, index 2 of LevelDatas.
        Assert.True(game.Save["LevelDatas"][2]["Unlock"].GetValue<bool>());
    }

    [Fact]
    public void FallingOffOrRunningIntoAWallEndsTheRun()
    {
        var game = new Game(Unlocked);
        string fall = game.Run(Game.Level(2) + "tap\nwait 4\nlook");
        string missedCorner = game.Run(Game.Level(3) + "tap\nwait 4\nlook");
        string soberTap = game.Run(Game.Level(3) + "tap\nwait 1.8\ntap\nwait 1\ntap\nwait 1\nlook");

        foreach (var output in new[] { fall, missedCorner, soberTap })
        {
            Assert.Contains("play AUDIO_DEATH\n", output);
            Assert.Contains("\n  Menu_Gameover (0.00, 0.00, 0.00)\n", output);
            Assert.Contains("audio AUDIO_DEATH playing animator DIE\n", output);
        }
        // Height -0.06 is below the track height of 0.75, so this runner has fallen off.
        Assert.Contains("\nRolePlay0 (0.50, -0.06, 13.92)", fall);
        Assert.Contains("\nRolePlay0 (0.50, 0.75, 8.00)", missedCorner);
        Assert.Contains("\nRolePlay0 (-4.58, 0.75, 8.00)", soberTap);
        // The seeded save has no PlayGameCount, so the three losing runs make it 3, and a death
        // counts as a play just as a win does.
        Assert.Equal(3, game.Save["PlayGameCount"].GetValue<int>());
    }

    [Fact]
    public void WineTurnsTapsLeftUntilRemovedAndTheSpringSendsTheRunnerBack()
    {
        var game = new Game(Unlocked);
        string output = game.Run(Game.Level(3) + "tap\nwait 1\nlook\nwait 0.8\ntap\nwait 1\nlook\nwait 1\nlook\nwait 5\nlook");

        Assert.Contains("play AUDIO_EAT_WINE\n", output);
        Assert.Contains("\n  WineEffect (0.50, 1.25, 3.08)\n", output);
        Assert.Contains("play AUDIO_TURN_BODY\nplay AUDIO_REMOVE_WINE\n", output);
        // The wine effect is printed in only one of the four looks, so removing the wine also
        // removed the effect.
        Assert.Single(Lines(output, "WineEffect"));
        Assert.Contains("\nRolePlay0 (-4.50, 0.75, 7.17)", output);
        Assert.Contains("play AUDIO_SPRING\n", output);
        // The spring has moved the runner from x -4.50 to -7.35 along the same z.
        Assert.Contains("\nRolePlay0 (-7.35, 0.75, 7.17)", output);
        Assert.Contains("  MYSPRING (-9.00, 1.25, 7.00) audio AUDIO_SPRING playing animation Spring\n", output);
        Assert.Contains("  MYSPRING (-9.00, 1.25, 7.00) audio AUDIO_SPRING playing animation Spring_close\n", output);
        Assert.Contains("    Star1 (0.00, 0.00, 0.00)\n    Text_time (0.00, 0.00, 0.00) text \"7.5/20.0\"\n"
            + "    Text_herat (0.00, 0.00, 0.00) text \"0/3\"\n    Text_win_coin_count (0.00, 0.00, 0.00) text \"2\"\n", output);
        // Star1 is the last star line, with 0 of 3 hearts and two coins, and the save records
        // StarCount 2.
        Assert.Equal(2, game.Save["LevelDatas"][2]["StarCount"].GetValue<int>());
    }

    [Fact]
    public void TransferCarriesTheRunnerAndThePatrollingMonsterKillsWhoMeetsIt()
    {
        var game = new Game(Unlocked);
        string meet = game.Run(Game.Level(4) + "tap\nwait 1\nlook\nwait 1.7\ntap\nwait 2\nlook");
        string pass = game.Run(Game.Level(4) + "tap\nwait 3.1\ntap\nwait 3");

        // The camera prints at the runner's x, 6.25 higher and 6 back in z.
        Assert.Contains("\nMain Camera (6.08, 7.00, 4.00)\nRolePlay0 (6.08, 0.75, 10.00) animator RUN\n", meet);
        // The transfer particle is printed once, at the point the runner was carried from.
        Assert.Single(Lines(meet, @"\nTransferParticle \(5\.50, 1\.25, 10\.00\)\n"));
        Assert.Contains("\nRolePlay0 (14.67, 0.75, 5.50) audio AUDIO_DEATH playing animator DIE\n", meet);
        Assert.Contains("play AUDIO_SUCCESS\n", pass);
    }

    [Fact]
    public void PauseFreezesRunnerAndMonsterGoonResumesReplayRestartsAndHomeLeaves()
    {
        string output = new Game(Unlocked).Run(Game.Level(4) + "wait 1\nlook\ntap\nwait 0.5\nclick Btn_Pause\nlook\nwait 1\nlook\n"
            + "click Btn_Goon\nlook\nclick Btn_Pause\nclick Btn_Replay\nlook\ntap\nwait 1\nlook\nclick Btn_Pause\nclick Btn_Home\nwait 0.1");

        Assert.Contains("  Monster (14.25, 1.25, 5.00)\n", output);
        Assert.Contains("  Menu_Pause (0.00, 0.00, 0.00)\n", output);
        var paused = Lines(output, @"\nRolePlay0 .*\n|\n  Monster .*\n");
        // The test relies on each look printing one runner line and one monster line. Entries 2
        // and 3 come from the look just after pausing and entries 4 and 5 from the look a second
        // later, so equal pairs mean neither moved while paused. Entry 6, after Btn_Goon, shows
        // the runner running again.
        Assert.Equal(paused[2], paused[4]);
        Assert.Equal(paused[3], paused[5]);
        Assert.EndsWith("animator IDLE\n", paused[2]);
        Assert.EndsWith("animator RUN\n", paused[6]);
        // After Replay the runner is back at its start, (0.50, 1.00, -2.00), idle until the next
        // tap.
        Assert.Contains("\nRolePlay0 (0.50, 1.00, -2.00) animator idle@loop\n", output);
        Assert.Contains("text \"Level  4\"\n", output);
        Assert.Contains("\nRolePlay0 (6.08, 0.75, 10.00) animator RUN\n", output);
        Assert.EndsWith("scene Home\nplay MUSIC_HOME\n2\n", output);
    }
}
