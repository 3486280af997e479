/*
 * Checks the rules under the game by calling its managers directly and reading their fields and
 * the saved file, using a few commands only to reach a level. Tests set fields such as
 * actualMoves, stars, levelID or levelDifficulty by hand before calling the method under test. One
 * test parses level and hint lines without starting a host at all.
 */
using System.IO;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void StarsGoByMovesAgainstTheTarget()
    {
        Start();
        Do("tap PlayGame");
        int[] moves = { 2, 5, 6 };
        int[] stars = { 3, 2, 1 };
        for (int i = 0; i < moves.Length; i++)
        {
            // Level 1's target is 2: 2 moves gives 3 stars, 5 gives 2 and 6 gives 1.
            scene.GM.actualMoves = moves[i];
            scene.GM.LevelWon();
            Assert.Equal(stars[i], scene.GM.stars);
        }
        // Each LevelWon call saves, but the worse later results leave the first one's 3 stars and
        // best of 2.
        Assert.Equal(3, Saved().begginerLevelsSave[0].stars);
        Assert.Equal(2, Saved().begginerLevelsSave[0].bestMoves);
    }

    [Fact]
    public void BlockBoundsStopAtOtherBlocksAndTheEdges()
    {
        Start();
        Do("tap PlayGame");
        int[] ids = { 0, 2, 9, 5 };
        int[] boundMin = { 2, 3, 0, 4 };
        int[] boundMax = { 4, 5, 1, 5 };
        for (int i = 0; i < ids.Length; i++)
        {
            // Clicked is called on each block before its bounds are read, and must return true for
            // each id listed.
            Blocks block = scene.GM.ReturnBlock(ids[i]);
            Assert.True(block.Clicked());
            Assert.Equal(boundMin[i], block.boundMin);
            Assert.Equal(boundMax[i], block.boundMax);
        }
    }

    [Fact]
    public void UndoRestoresTheCells()
    {
        Start();
        Do("tap PlayGame", "drag 5 4 5 5");
        // gameBlocks is indexed [x, y] and marks taken cells: moving B up fills (5, 5) and frees
        // (5, 3).
        Assert.True(scene.GM.gameBlocks[5, 5]);
        Assert.False(scene.GM.gameBlocks[5, 3]);
        Do("tap UndoMove");
        // Undo puts both cells back and leaves the move history empty.
        Assert.False(scene.GM.gameBlocks[5, 5]);
        Assert.True(scene.GM.gameBlocks[5, 3]);
        Assert.True(scene.GM.gameBlocks[5, 4]);
        Assert.Empty(scene.GM.movesHistory);
    }

    [Fact]
    public void PlayPicksTheHardestTierReached()
    {
        Start();
        // Row t unlocks tiers up to t; Play must open tier t at its last unlocked level, the
        // diagonal entry.
        int[,] lastUnlocked = { { 5, 0, 0, 0 }, { 8, 2, 0, 0 }, { 8, 8, 3, 0 }, { 8, 8, 8, 4 } };
        for (int tier = 0; tier < 4; tier++)
        {
            Edit(save =>
            {
                save.lastUnlockedBeginner = lastUnlocked[tier, 0];
                save.lastUnlockedIntermediate = lastUnlocked[tier, 1];
                save.lastUnlockedAdvanced = lastUnlocked[tier, 2];
                save.lastUnlockedExpert = lastUnlocked[tier, 3];
            });
            Do("tap PlayGame");
            Assert.Equal(tier, scene.LM.levelDifficulty);
            Assert.Contains("levelID \"" + lastUnlocked[tier, tier] + "\"", screen);
            Do("tap GamePause", "tap PauseToMenu");
        }
    }

    [Fact]
    public void WinningUnlocksTheNextLevelOrTheNextTierAndKeepsTheBest()
    {
        Start();
        Do("tap PlayGame");
        LevelManager LM = scene.LM;
        // levelID 7 is beginner's last level, won here with 2 stars in 9 moves.
        LM.levelID = 7;
        scene.GM.stars = 2;
        scene.GM.actualMoves = 9;
        LM.SaveGameAndUnlocknextLevel();
        // Winning the last beginner level sets loadNextMode, leaves lastUnlockedBeginner at 1 in
        // this save, and unlocks intermediate level 1 with its first entry's lock cleared.
        Assert.True(LM.loadNextMode);
        Save save = Saved();
        Assert.Equal(1, save.lastUnlockedBeginner);
        Assert.Equal(1, save.lastUnlockedIntermediate);
        Assert.Equal(0, save.intermediateLevelsSave[0].locked);
        Assert.Equal(2, save.totalBeginnerStars);

        // A worse result, 1 star in 12 moves, keeps best 9 and 2 stars; 7 moves then lowers the
        // best to 7.
        scene.GM.stars = 1;
        scene.GM.actualMoves = 12;
        LM.SaveGameAndUnlocknextLevel();
        Assert.Equal(9, LM.bestMoves);
        Assert.Equal(2, Saved().begginerLevelsSave[7].stars);
        scene.GM.actualMoves = 7;
        LM.SaveGameAndUnlocknextLevel();
        Assert.Equal(7, Saved().begginerLevelsSave[7].bestMoves);

        LM.levelDifficulty = 1;
        LM.levelID = 0;
        // The first intermediate level is not a tier's last, so loadNextMode is cleared and
        // intermediate level 2 unlocks.
        LM.SaveGameAndUnlocknextLevel();
        Assert.False(LM.loadNextMode);
        Assert.Equal(2, Saved().lastUnlockedIntermediate);
        Assert.Equal(0, Saved().intermediateLevelsSave[1].locked);

        LM.levelDifficulty = 3;
        LM.levelID = 7;
        // The last expert level also sets loadNextMode but unlocks nothing, with
        // lastUnlockedExpert staying 0.
        LM.SaveGameAndUnlocknextLevel();
        Assert.True(LM.loadNextMode);
        Assert.Equal(0, Saved().lastUnlockedExpert);
    }

    [Fact]
    public void LevelAndHintLinesAreRead()
    {
        // Fields are split by ';': difficulty, moves for three stars, the red block position, then
        // one x,y,length,orientation group per block, with h read as true.
        Level level = new Level("2;13;1;1,0,2,h;5,5,3,v\n");
        Assert.Equal(2, level.difficulty);
        Assert.Equal(13, level.movesForThreeStars);
        Assert.Equal(1, level.redBlockPosition);
        Assert.Equal(new[] { 1, 5 }, level.blocksX);
        Assert.Equal(new[] { 0, 5 }, level.blocksY);
        Assert.Equal(new[] { 2, 3 }, level.blocksLength);
        Assert.Equal(new[] { true, false }, level.blocksRotation);
        // The hint line has a leading field, then one id,direction,numberOfMoves group per move,
        // giving two moves.
        Hints hint = new Hints("2;4,2,1;0,1,3");
        Assert.Equal(2, hint.moves.Count);
        Assert.Equal(new[] { 0, 1, 3 }, new[] { hint.moves[1].id, hint.moves[1].direction, hint.moves[1].numberOfMoves });
    }

    [Fact]
    public void EveryLevelIsWonByItsHintInExactlyTheTargetMoves()
    {
        Start();
        Assert.Equal(new[] { 8, 8, 8, 8 }, new[] { LevelFileManager.begginerLevels.Count, LevelFileManager.intermedLevels.Count, LevelFileManager.advancedLevels.Count, LevelFileManager.expertLevels.Count });
        Assert.Equal(new[] { 8, 8, 8, 8 }, new[] { LevelFileManager.begginerHints.Count, LevelFileManager.intermedHints.Count, LevelFileManager.advancedHints.Count, LevelFileManager.expertHints.Count });
        Edit(save => { save.lastUnlockedBeginner = save.lastUnlockedIntermediate = save.lastUnlockedAdvanced = save.lastUnlockedExpert = 8; });
        for (int difficulty = 0; difficulty < 4; difficulty++)
        {
            for (int level = 0; level < 8; level++)
            {
                scene.LM.levelDifficulty = difficulty;
                scene.GFM.LoadLevelAndSwitchFromLevelSelection(level);
                Do("show");
                // The sum of block lengths must equal the count of taken cells, so no two blocks
                // share a cell once the level is built.
                int cells = 0;
                foreach (Blocks block in scene.GM.createdBlocks)
                    cells += block.length;
                int taken = 0;
                foreach (bool cell in scene.GM.gameBlocks)
                    taken += cell ? 1 : 0;
                Assert.Equal(cells, taken);
                PlayHint();
                Assert.Contains("gameWon", screen);
                // Each hint wins in exactly as many moves as it has, and that count equals the
                // level's target.
                Assert.Equal(scene.LM.movesForThreeStars, scene.GM.actualMoves);
                Assert.Equal(Hint(difficulty, level).moves.Count, scene.GM.actualMoves);
                Do("tap GameToLevels");
            }
        }
    }

    [Fact]
    public void LevelFilesAreCopiedAgainOnlyForANewerVersion()
    {
        Start();
        Do("quit");
        string levels = Path.Combine(data, "Levels.dat");
        string prefs = Path.Combine(data, "PlayerPrefs.txt");
        // Levels.dat is cut to its first eight lines, the beginner tier, so an empty intermediate
        // list after a start shows the file was not copied again.
        File.WriteAllLines(levels, File.ReadAllLines(levels)[0..8]);
        Start();
        Assert.Empty(LevelFileManager.intermedLevels);
        Do("quit");
        // A stored firstRun of 9, above the game's version, does not trigger a copy; 4 does, and
        // the next quit stores 5 again.
        File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("firstRun=5", "firstRun=9"));
        Start();
        Assert.Empty(LevelFileManager.intermedLevels);
        Do("quit");
        File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("firstRun=9", "firstRun=4"));
        Start();
        Assert.Equal(8, LevelFileManager.intermedLevels.Count);
        Do("quit");
        Assert.Contains("firstRun=5", File.ReadAllText(prefs));
    }

    [Fact]
    public void DifficultySelectionBadgesNeedEveryStarOfTheirTier()
    {
        Start();
        Edit(save =>
        {
            // All tiers are unlocked, so no Locked label shows; a badge needs the full 24 stars,
            // 23 is not enough, and beginner with no stars has none.
            save.lastUnlockedIntermediate = save.lastUnlockedAdvanced = save.lastUnlockedExpert = 1;
            save.totalIntermediateStars = 24;
            save.totalAdvancedStars = 23;
            save.totalExpertStars = 24;
        });
        Do("tap LoadDifficultySelection");
        Assert.DoesNotContain("Locked", screen);
        Assert.DoesNotContain("begginerBadge", screen);
        Assert.Contains("intermediateBadge", screen);
        Assert.DoesNotContain("advancedBadge", screen);
        Assert.Contains("advancedStars \"23/24\"", screen);
        Assert.Contains("expertBadge", screen);
        // diff_3 opens the Expert level list.
        Assert.Contains("levelSelection", Do("tap diff_3"));
        Assert.Contains("textDifficulty \"Expert\"", screen);
    }
}
