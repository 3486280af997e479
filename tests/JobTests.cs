/*
 * Plays the game end to end through the host's text commands and checks what it prints, what it
 * logs and what it writes to the data folder. Each test starts a fresh host from GameTest. It
 * reaches a state either by playing, where PlayHint replays a level's hint as drags, or by
 * rewriting the save with Edit before the next screen is built. It then asserts on screen text,
 * scene fields or Saved(). StartNewVersion and CopyFolder quit the host and start another over a
 * copied asset folder whose level and hint files are longer, so a test can check what survives an
 * update.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, played through the host's commands as a player would.
/// </summary>
public class JobTests : GameTest
{
    const string levelOne = "E . . J J .\n    E L L A A B\n    H C R R . B\n    H C M M F G\n    . D D D F G\n    I I K K K G";

    [Fact]
    public void StartShowsTheMainMenuAfterTheSplashAndALaterStartKeepsProgress()
    {
        Start();
        // A fresh data folder ends up with a copied Levels.dat and a save where only beginner
        // level 1 is unlocked.
        Assert.StartsWith("mainMenu", screen);
        Assert.Contains("UI_play \"Play\"", screen);
        Assert.True(File.Exists(Path.Combine(data, "Levels.dat")));
        Assert.Equal(1, Saved().lastUnlockedBeginner);
        Do("tap PlayGame");
        PlayHint();
        // Restarting over the same data folder skips the splash and reads back the progress
        // written by the win.
        Restart();
        Assert.DoesNotContain("splashScreen", screen);
        Assert.Equal(2, Saved().lastUnlockedBeginner);
        Assert.DoesNotContain("locked", Part(Open(0, 2), "Level2"));
    }

    [Fact]
    public void FirstStartPicksTheSystemLanguage()
    {
        // The UI culture is swapped before Start so the first run reads it, and put back in
        // finally so a failure cannot leave German set for later tests on this thread.
        CultureInfo system = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try
        {
            Start();
            // 6.7 is the German font size of the play label, the same value
            // LanguageChangesEveryTextAndItsSizeAndIsKept expects; the check after Restart shows
            // the language holds on a later start too.
            Assert.Contains("UI_play \"Spielen\" 6.7", screen);
            Assert.Contains("UI_play \"Spielen\" 6.7", Restart());
        }
        finally
        {
            CultureInfo.CurrentUICulture = system;
        }
    }

    [Fact]
    public void PlayOpensTheLastUnlockedLevelOfTheHardestTierReached()
    {
        Start();
        // Beginner 8 and intermediate 3 unlocked: Play goes to the higher tier at its last
        // unlocked level, not to beginner 8.
        Edit(save => { save.lastUnlockedBeginner = 8; save.lastUnlockedIntermediate = 3; });
        Do("tap PlayGame");
        Assert.Contains("levelDifficulty \"Intermediate\"", screen);
        Assert.Contains("levelID \"3\"", screen);
    }

    [Fact]
    public void DifficultySelectionShowsLockedTiersStarTotalsAndBadges()
    {
        Start();
        Do("tap LoadDifficultySelection");
        // 24 is eight levels at up to three stars each; while intermediate is locked, its diff_1
        // button is not on screen at all.
        Assert.Contains("begginerStars \"0/24\"", screen);
        Assert.Contains("intermediateLocked", screen);
        Assert.DoesNotContain("diff_1", screen);
        Do("tap LoadMainMenu");
        // The save is edited while the main menu shows, and reopening the difficulty screen shows
        // the new totals and unlocks.
        Edit(save => { save.totalBeginnerStars = 24; save.lastUnlockedIntermediate = 1; save.totalIntermediateStars = 5; });
        Do("tap LoadDifficultySelection");
        Assert.Contains("begginerStars \"24/24\"", screen);
        // Only a full 24/24 shows a tier's badge; 5/24 does not.
        Assert.Contains("begginerBadge", screen);
        Assert.Contains("intermediateStars \"5/24\"", screen);
        Assert.DoesNotContain("intermediateBadge", screen);
        Assert.Contains("intermediateUnlocked", screen);
        Assert.Contains("advancedLocked", screen);
        // Advanced stays locked, so the host refuses the tap on its button.
        Assert.Contains("cannot tap diff_2", Do("tap diff_2"));
    }

    [Fact]
    public void LevelSelectionShowsRowsOfFourWithStarsLocksTotalAndTierName()
    {
        Start();
        Do("tap PlayGame");
        // Winning level 1 by its hint gives 3 stars and unlocks level 2.
        PlayHint();
        // Clears the locked flag of the third beginner entry, yet Level3 below is still expected
        // to show as locked, and tapping it stays on level selection.
        Edit(save => save.begginerLevelsSave[2].locked = 0);
        Do("tap GameToLevels");
        Assert.StartsWith("levelSelection", screen);
        Assert.Contains("textDifficulty \"Beginner\"", screen);
        Assert.Contains("textStars \"3 / 24\"", screen);
        Assert.Contains("star3", Part(screen, "Level1"));
        Assert.DoesNotContain("locked", Part(screen, "Level2"));
        Assert.DoesNotContain("star1", Part(screen, "Level2"));
        Assert.Contains("locked", Part(screen, "Level3"));
        // Takes the first word of each line under row1 and keeps the level names, so row 1 must
        // hold exactly levels 1 to 4 in order.
        Assert.Equal(new[] { "Level1", "Level2", "Level3", "Level4" }, Part(screen, "row1").Split('\n').Select(l => l.Trim().Split(' ')[0]).Where(n => n.StartsWith("Level")));
        Assert.Contains("Level8", Part(screen, "row2"));
        Assert.DoesNotContain("row3", screen);
        // Two rows of four give a scroll content length of 7.2.
        Assert.Equal(7.2f, scene.RM.scrollableArea.GetComponent<tk2dUIScrollableArea>().ContentLength, 3);
        Assert.StartsWith("levelSelection", Do("tap Level3"));
        // Eight repeated lines are the first eight beginner levels, so beginner grows to 16; with
        // all 16 unlocked, the level list opens scrolled to 0.25.
        StartNewVersion(8);
        Edit(save => save.lastUnlockedBeginner = 16);
        Do("tap LoadDifficultySelection", "tap diff_0");
        Assert.Equal(0.25f, scene.RM.scrollableArea.GetComponent<tk2dUIScrollableArea>().Value, 3);
    }

    [Fact]
    public void LevelButtonOpensThatLevelWithItsTexts()
    {
        Start();
        // Level 1 opens with target 2, no best yet and no stars.
        Open(0, 1);
        Assert.Contains(levelOne, screen);
        Assert.Contains("levelID \"1\"", screen);
        Assert.Contains("levelDifficulty \"Beginner\"", screen);
        Assert.Contains("targetMoves \"2\"", screen);
        Assert.Contains("bestMoves \"0\"", screen);
        Assert.DoesNotContain("gameStar1", screen);
        // Moving a block, leaving to the level list and reopening shows the start board again; 14
        // blocks, one per letter in levelOne, shows the old blocks were not kept alongside the new
        // ones.
        Do("drag 5 4 5 5", "tap LoadLevelSelectionFromGame", "tap Level1");
        Assert.Contains(levelOne, screen);
        Assert.Equal(14, scene.GM.createdBlocks.Count);
    }

    [Fact]
    public void DraggingABlockStopsAtBlocksAndEdgesAndCountsAMove()
    {
        Start();
        // Dragging R from x 2 toward x 0 is blocked by C at once, so neither the board nor the
        // move count changes.
        Do("tap PlayGame", "drag 2 3 0 3");
        Assert.Contains(levelOne, screen);
        Assert.Contains("actMoves \"0\"", screen);
        // A touch that is cancelled, and then a touch that begins and never ends, each run for one
        // frame; the drag that follows must still move the block.
        Finger(TouchPhase.Began, 2, 3);
        Finger(TouchPhase.Canceled, 2, 3);
        Do("show");
        Finger(TouchPhase.Began, 2, 3);
        Do("show");
        // R slides right until B at x 5 stops it, ending on x 3 and 4: one move, with the swipe
        // sound logged.
        Do("drag 2 3 5 3");
        Assert.Contains("H C . R R B", screen);
        Assert.Contains("actMoves \"1\"", screen);
        Assert.Contains("tileSwipe", log.ToString());
        Do("drag 5 4 5 5");
        // B moves up into the empty top-right cell, freeing x 5 in row 3.
        Assert.Contains("E . . J J B\n    E L L A A B\n    H C . R R .", screen);
        // R reaches the right edge on the third move, which wins level 1.
        Do("drag 3 3 5 3");
        Assert.Contains("actMoves \"3\"", screen);
        Assert.Contains("gameWon", screen);
    }

    [Fact]
    public void UndoPutsTheLastMovedBlockBack()
    {
        Start();
        // Two moves, then one undo: only the last, R's move, is put back.
        Do("tap PlayGame", "drag 5 4 5 5", "drag 2 3 3 3", "tap UndoMove");
        Assert.Contains("E . . J J B\n    E L L A A B\n    H C R R . .", screen);
        Assert.Contains("actMoves \"1\"", screen);
        // Two more undos after only one move is left: the second has nothing to undo and keeps the
        // start board and a count of 0.
        Do("tap UndoMove", "tap UndoMove");
        Assert.Contains(levelOne, screen);
        Assert.Contains("actMoves \"0\"", screen);
    }

    [Fact]
    public void RestartBuildsTheLevelAgain()
    {
        Start();
        // Restart after one move rebuilds the start board with 14 blocks and resets the count.
        Do("tap PlayGame", "drag 5 4 5 5", "tap GameRestartLevel");
        Assert.Contains(levelOne, screen);
        Assert.Contains("actMoves \"0\"", screen);
        Assert.Equal(14, scene.GM.createdBlocks.Count);
    }

    [Fact]
    public void WinningSavesStarsAndBestAndShowsTheLevelWonPopup()
    {
        Start();
        Do("tap PlayGame", "drag 5 4 5 5");
        // The same winning drag of R, done frame by frame with raw touches, so the win happens
        // inside the game loop rather than in a drag command.
        Finger(TouchPhase.Began, 2, 3);
        Finger(TouchPhase.Moved, 3, 3);
        Finger(TouchPhase.Moved, 5, 3);
        Finger(TouchPhase.Ended, 5, 3);
        // 150 frames at 1/60 s is 2.5 s, during which the won panel must keep its z of -6 on every
        // frame.
        for (int i = 0; i < 150; i++)
        {
            World.RunFrame(1 / 60f);
            Assert.Equal(-6, scene.UIM.gameWonPanel.transform.localPosition.z);
        }
        Do("show");
        Assert.Contains("solvedIn_txt \"Solved in 2 moves\"", screen);
        Assert.Contains("target_txt \"Target: 2\"", screen);
        Assert.Contains("best_txt \"Best: 2\"", screen);
        Assert.Contains("activeStar3", Part(screen, "gameWon"));
        Assert.Contains("plays levelWon", log.ToString());
        Assert.Contains("plays star3", log.ToString());
        // The win is written to disk at once: 3 stars and best 2 for level 1, level 2 unlocked,
        // and a beginner star total of 3.
        Save save = Saved();
        Assert.Equal(3, save.begginerLevelsSave[0].stars);
        Assert.Equal(2, save.begginerLevelsSave[0].bestMoves);
        Assert.Equal(0, save.begginerLevelsSave[1].locked);
        Assert.Equal(2, save.lastUnlockedBeginner);
        Assert.Equal(3, save.totalBeginnerStars);
    }

    [Fact]
    public void LevelWonPopupGoesToTheNextLevelReplaysOrGoesToTheLevels()
    {
        Start();
        Do("tap PlayGame");
        PlayHint();
        // While the won popup is up, the restart button cannot be tapped and the popup stays.
        Assert.Contains("cannot tap GameRestartLevel", Do("tap GameRestartLevel"));
        Assert.Contains("gameWon", Do("show"));
        // GameReloadLevel closes the popup and starts level 1 again.
        Do("tap GameReloadLevel");
        Assert.DoesNotContain("gameWon", screen);
        Assert.Contains(levelOne, screen);
        PlayHint();
        Do("tap GameLoadNextLevel");
        Assert.Contains("levelID \"2\"", screen);
        PlayHint();
        Do("tap GameToLevels");
        Assert.StartsWith("levelSelection", screen);
        // Jumps to beginner level 8 by editing the save; winning the tier's last level sends
        // GameLoadNextLevel to difficulty selection with intermediate now unlocked.
        Edit(save => { save.lastUnlockedBeginner = 8; save.begginerLevelsSave[7].locked = 0; });
        Do("tap LoadDifficultySelection", "tap diff_0", "tap Level8");
        PlayHint();
        Do("tap GameLoadNextLevel");
        Assert.StartsWith("difficultySelection", screen);
        Assert.Contains("intermediateUnlocked", screen);
    }

    [Fact]
    public void PreviousAndNextStayBetweenLevelOneAndTheLastUnlocked()
    {
        Start();
        // Beginner levels 1 to 3 unlocked; level 2 is opened from the list.
        Edit(save => { save.lastUnlockedBeginner = 3; save.begginerLevelsSave[1].locked = 0; });
        Open(0, 2);
        // Prev on level 1 and Next on level 3, the last unlocked, each stay on the same level.
        Assert.Contains("levelID \"1\"", Do("tap GameLoadPrevBtn"));
        Assert.Contains("levelID \"1\"", Do("tap GameLoadPrevBtn"));
        Assert.Contains(levelOne, screen);
        Assert.Contains("levelID \"3\"", Do("tap GameLoadNextBtn", "tap GameLoadNextBtn"));
        Assert.Contains("levelID \"3\"", Do("tap GameLoadNextBtn"));
        Assert.Equal(14, scene.GM.createdBlocks.Count);
    }

    [Fact]
    public void HintSpendsOneHintShowsEachMoveUndoesOthersAndWins()
    {
        Start();
        // StartHint after one move puts level 1 back to its start board, uses one hint and turns
        // its own button off.
        Do("tap PlayGame", "drag 5 4 5 5", "tap StartHint");
        Assert.Contains(levelOne, screen);
        Assert.Contains("hintsText \"Hint(2)\"", screen);
        Assert.Contains("StartHint [off]", screen);
        // 7.5 is 5 × 1.5, the cell spacing PlayHint uses, so the hint selector sits at cell (5,
        // 5).
        Assert.Contains("selectorSmall @(7.5, 7.5)", screen);
        Assert.Equal(2, Saved().numberOfHints);
        // The first drag is the hinted one; the second leaves the hint and is undone, so R is back
        // and only one move counts.
        Do("drag 5 4 5 5", "drag 2 3 3 3");
        Assert.Contains("E . . J J B\n    E L L A A B\n    H C R R . .", screen);
        Assert.Contains("actMoves \"1\"", screen);
        // PlayHint(1) skips the hint's first move, already made, and finishes the level.
        PlayHint(1);
        Assert.Contains("gameWon", screen);
        // With one hint left, using it shows 0; on the next level the hint button is off and
        // cannot be tapped, and the count stays 0 after a restart.
        Edit(save => save.numberOfHints = 1);
        Do("tap GameToLevels", "tap Level1", "tap StartHint");
        Assert.Contains("hintsText \"Hint(0)\"", screen);
        PlayHint();
        Do("tap GameLoadNextLevel");
        Assert.Contains("StartHint [off]", screen);
        Assert.Contains("cannot tap StartHint", Do("tap StartHint"));
        Assert.Contains("hintsText \"Hint(0)\"", Restart() + Do("tap PlayGame"));
    }

    [Fact]
    public void PauseResumesShowsInstructionsAndLeaves()
    {
        Start();
        // Pausing blocks undo and stops time: timeScale is 0 and the move count stays 1.
        Do("tap PlayGame", "drag 5 4 5 5", "tap GamePause");
        Assert.Contains("UI_gamepaused \"Game paused\"", screen);
        Assert.Contains("cannot tap UndoMove", Do("tap UndoMove"));
        Assert.Contains("actMoves \"1\"", Do("show"));
        Assert.Equal(0f, Time.timeScale);
        // Instructions opened from the pause menu hide its buttons; the first GameUnpause goes
        // back to the pause menu and only the second resumes.
        Do("tap PauseShowInstructions");
        Assert.Contains("UI_instructions1 \"Slide the blocks", screen);
        Assert.DoesNotContain("PauseToMenu", screen);
        Do("tap GameUnpause");
        Assert.Contains("PauseToMenu", screen);
        Do("tap GameUnpause");
        Assert.DoesNotContain("gamePause", screen);
        Assert.Equal(1f, Time.timeScale);
        // Leaving to the menu from pause removes every block; PauseToInstructions opens the
        // separate instructions screen.
        Do("tap GamePause", "tap PauseToMenu");
        Assert.StartsWith("mainMenu", screen);
        Assert.Empty(scene.GM.createdBlocks);
        Do("tap PlayGame", "tap GamePause", "tap PauseToInstructions");
        Assert.StartsWith("instructions", screen);
    }

    [Fact]
    public void OptionsSwitchMusicAndSoundsAndKeepThem()
    {
        Start();
        // Turning both off pauses the music; the log is then cleared so later checks see only what
        // comes after.
        Do("tap LoadOptions", "tap MusicTrigger", "tap SoundsTrigger");
        Assert.Contains("musicTexts0 \"Off\"", screen);
        Assert.Contains("soundTexts0 \"Off\"", screen);
        Assert.Contains("music paused", log.ToString());
        log.GetStringBuilder().Clear();
        Restart();
        // After a restart sounds stay off: a move logs nothing played.
        Do("tap PlayGame", "drag 5 4 5 5");
        Assert.DoesNotContain("plays", log.ToString());
        // Sounds are turned on before music, so both the music loop and the button sound get
        // logged.
        Do("tap GamePause", "tap PauseToMenu", "tap LoadOptions", "tap SoundsTrigger", "tap MusicTrigger");
        Assert.Contains("soundTexts0 \"On\"", screen);
        Assert.Contains("plays music (loop)", log.ToString());
        Assert.Contains("plays button", log.ToString());
    }

    [Fact]
    public void LanguageChangesEveryTextAndItsSizeAndIsKept()
    {
        Start();
        // The three arrays line up by index: language button, resource file code and expected play
        // font size.
        string[] handlers = { "LoadEN", "LoadDE", "LoadES", "LoadFR", "LoadIT", "LoadBrPT" };
        string[] codes = { "en", "de", "es", "fr", "it", "pt-BR" };
        float[] playSizes = { 8.5f, 6.7f, 7.5f, 7f, 7f, 4.4f };
        Do("tap LoadOptions");
        for (int i = 0; i < handlers.Length; i++)
        {
            Do("tap LoadLanguageSelection", "tap " + handlers[i]);
            // Each checked label's text must be one of the values in that language's resx file
            // under the assets folder.
            string file = Path.Combine(Application.dataPath, "Resources/Localization/Language." + codes[i] + ".resx");
            string[] texts = XDocument.Load(file).Root.Elements("data").Select(d => (string)d.Element("value")).ToArray();
            foreach (TMPro.TextMeshPro label in new[] { scene.LcM.UI_play, scene.LcM.UI_language, scene.LcM.UI_quit, scene.LcM.UI_instructions[1], scene.UIM.musicTexts[0] })
                Assert.Contains(label.text, texts);
            Assert.Equal(playSizes[i], scene.LcM.UI_play.fontSize);
            // Language ids run from 1 upward in button order.
            Assert.Equal(i + 1, scene.LcM.languageID);
        }
        // The last pick is pt-BR, and a restart keeps it with its 4.4 size.
        Assert.Contains("UI_language \"Idioma\"", screen);
        Restart();
        Assert.Contains("UI_play \"Jogar\" 4.4", screen);
    }

    [Fact]
    public void InstructionsScreenShowsHowToPlay()
    {
        Start();
        // Instructions reached from the main menu go back there with LoadMainMenu and on to a game
        // with LoadGameScreen.
        Do("tap LoadInstructions");
        Assert.StartsWith("instructions", screen);
        Assert.Contains("UI_instructions0 \"Slide the blocks", screen);
        Assert.StartsWith("mainMenu", Do("tap LoadMainMenu"));
        Assert.StartsWith("game", Do("tap LoadInstructions", "tap LoadGameScreen"));
    }

    [Fact]
    public void BackKeyOnEveryScreen()
    {
        Start();
        // Back climbs one screen: options and difficulty selection lead to the main menu, language
        // selection and instructions to options, level selection to difficulty selection, and a
        // game to level selection with its blocks removed.
        Assert.StartsWith("mainMenu", Do("tap LoadOptions", "back"));
        Assert.StartsWith("options", Do("tap LoadOptions", "tap LoadLanguageSelection", "back"));
        Assert.StartsWith("mainMenu", Do("back"));
        Assert.StartsWith("options", Do("tap LoadInstructions", "back"));
        Assert.StartsWith("mainMenu", Do("tap LoadMainMenu", "tap LoadDifficultySelection", "back"));
        Assert.StartsWith("difficultySelection", Do("tap LoadDifficultySelection", "tap diff_0", "back"));
        Assert.StartsWith("levelSelection", Do("tap diff_0", "tap Level1", "back"));
        Assert.Empty(scene.GM.createdBlocks);
        // In a paused game, back only closes the pause; four more backs climb through game,
        // levels, difficulty and main menu up to the quit popup, and one more closes it.
        Assert.Contains("gamePause", Do("tap Level1", "tap GamePause"));
        Assert.DoesNotContain("gamePause", Do("back"));
        Assert.Contains("gameQuit", Do("back", "back", "back", "back"));
        Assert.DoesNotContain("gameQuit", Do("back"));
    }

    [Fact]
    public void QuitPopupCancelsOrSavesAndEnds()
    {
        Start();
        // GameUnquit closes the quit popup and leaves time running.
        Do("back", "tap GameUnquit");
        Assert.DoesNotContain("gameQuit", screen);
        Assert.Equal(1f, Time.timeScale);
        Do("back");
        Assert.Contains("UI_reallyQuit \"Do you really want to quit?\"", screen);
        // The popup blocks taps on the menu behind it.
        Assert.Contains("cannot tap PlayGame", Do("tap PlayGame"));
        Assert.StartsWith("mainMenu", Do("show"));
        // Save.xml is deleted first, so its presence afterwards proves quitting writes the save;
        // the prefs file holds firstRun=5, the value the version check later compares against.
        File.Delete(Path.Combine(data, "Save.xml"));
        Do("tap GameQuitQuit");
        Assert.True(host.Quit);
        Assert.True(File.Exists(Path.Combine(data, "Save.xml")));
        Assert.Contains("firstRun=5", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
    }

    [Fact]
    public void ScreenSizesPickTheirLayouts()
    {
        // Rows of the tables line up with the sizes, given as width then height; each size expects
        // its own menu offset, board scale, back button x and about-panel scale.
        int[,] sizes = { { 240, 400 }, { 320, 480 }, { 768, 1024 }, { 800, 1280 }, { 1080, 1920 } };
        float[] menuY = { -0.3f, -0.5f, 0, 0, 0 };
        float[] gameScale = { 0.7f, 0.85f, 0.65f, 1, 1 };
        float[] backX = { 4.35f, 3.5f, 4.35f, 3.5f, 3.5f };
        float[] aboutScale = { 0.8f, 0.85f, 0.85f, 0.9f, 1 };
        for (int i = 0; i < menuY.Length; i++)
        {
            Start(sizes[i, 0], sizes[i, 1]);
            Assert.Equal(menuY[i], scene.RM.mainMenuButtons.transform.localPosition.y);
            Assert.Equal(gameScale[i], scene.GM.gameFieldScale);
            Assert.Equal(backX[i], scene.RM.backButtons[3].transform.localPosition.x);
            Assert.Equal(aboutScale[i], scene.RM.aboutStuff.transform.localScale.x);
            // At every size, the same first drag must still move B up one cell.
            Assert.Contains("E . . J J B\n    E L L A A B\n    H C R R . .", Do("tap PlayGame", "drag 5 4 5 5"));
        }
    }

    [Fact]
    public void FocusPausesAndResumesTheMusicThatIsOn()
    {
        Start();
        // Losing focus pauses the music and mutes the sounds source; regaining it restarts the
        // music loop and unmutes.
        Do("focus off");
        Assert.Contains("music paused", log.ToString());
        Assert.True(scene.AM.soundsSource.mute);
        log.GetStringBuilder().Clear();
        Do("focus on");
        Assert.Contains("plays music (loop)", log.ToString());
        Assert.False(scene.AM.soundsSource.mute);
        // With music turned off in options, losing and regaining focus logs nothing.
        Do("tap LoadOptions", "tap MusicTrigger");
        log.GetStringBuilder().Clear();
        Do("focus off", "focus on");
        Assert.Empty(log.ToString());
    }

    [Fact]
    public void NewVersionCopiesTheLevelFilesAgainAndKeepsProgress()
    {
        Start();
        Do("tap PlayGame");
        PlayHint();
        // Four repeated lines take Levels.dat from 32 to 36 lines and beginner from 8 to 12
        // levels, so its star total is 12 × 3 = 36.
        StartNewVersion(4);
        Assert.Equal(36, File.ReadAllLines(Path.Combine(data, "Levels.dat")).Length);
        Do("tap LoadDifficultySelection", "tap diff_0");
        Assert.Contains("textStars \"3 / 36\"", screen);
        // Level 1's stars and level 2's unlock survive the recopy, new levels from 9 onward start
        // locked, and the save grows to 12 beginner entries.
        Assert.Contains("star3", Part(screen, "Level1"));
        Assert.DoesNotContain("locked", Part(screen, "Level2"));
        Assert.Contains("locked", Part(screen, "Level9"));
        Assert.Contains("Level12", Part(screen, "row3"));
        Assert.Equal(12, Saved().begginerLevelsSave.Count);
    }

    // quits, then starts a newer version whose level and hint files repeat their first lines
    void StartNewVersion(int repeatedLines)
    {
        Do("quit");
        string assets = Path.Combine(data, "NewAssets");
        // The asset folder is copied so the appended lines touch only the copy; each file then
        // gets its own first lines appended again.
        CopyFolder(Application.dataPath, assets);
        foreach (string file in new[] { "Levels.dat", "Hints.dat" })
        {
            string path = Path.Combine(assets, "StreamingAssets", file);
            File.AppendAllLines(path, File.ReadLines(path).Take(repeatedLines));
        }
        host = new Host(data, 1080, 1920, assets);
        // The version is raised after the Host is built but before Start, so the start compares 6
        // against the stored firstRun value, which is 5 after a run, and copies the longer files.
        scene.GFM.gameVersion = 6;
        host.Start();
    }

    static void CopyFolder(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // Each file keeps its path relative to the source root, and its folder is created
            // before the copy.
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}
