/*
 * Loads a level by reading its entry from the static list for levelDifficulty. The red block is
 * placed on row 3, and each listed block is taken from the dispenser that matches its length and
 * orientation, with gameId i+1. The saved best moves and stars are then read and shown, and the
 * GameManager starts play. After a win, the save keeps the better result, recomputes the
 * difficulty's star total, unlocks the next level or the next difficulty's first level, and is
 * written back. ResetGame returns every pooled block and hides the red block.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the chosen level of the current difficulty on the board, clears it again, and saves a
/// won level and unlocks the next one.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [Header("Managers")]
    public GameManager GM;
    public UIManager UIM;
    public HintsManager HM;

    [Header("Level")]
    public int levelDifficulty; //0 - begginer; 1 - intermediate; 2 - advanced; 3 - expert
    public int levelID;
    public int movesForThreeStars;
    public int bestMoves;
    /// <summary>
    /// Set after the last level of a difficulty is won, so the next button goes to the difficulty
    /// selection.
    /// </summary>
    public bool loadNextMode;

    [Header("Blocks")]
    public Blocks redBlock;
    public BlocksDispenser horizontalSmallBlocks;
    public BlocksDispenser horizontalBigBlocks;
    public BlocksDispenser verticalSmallBlocks;
    public BlocksDispenser verticalBigBlocks;

    public void LoadAndCreateLevel(int levelID)
    {
        this.levelID = levelID;
        // levelID is a zero-based index, and the number shown to the player is levelID + 1.
        Level level = ReturnLevels(levelDifficulty)[levelID];
        movesForThreeStars = level.movesForThreeStars;

        redBlock.gameObject.SetActive(true);
        // Row 3 is y 4.5. A red block position of 1 gives (1.5, 4.5).
        redBlock.transform.localPosition = new Vector3(level.redBlockPosition * 1.5f, 3 * 1.5f);
        redBlock.gameId = 0;
        GM.createdBlocks.Add(redBlock);
        for (int i = 0; i < level.blocksX.Count; i++)
        {
            // Numbering from 1 leaves gameId 0 to the red block, so the first listed block prints
            // as 'A' in Host.
            ReturnDispenser(level.blocksLength[i], level.blocksRotation[i]).CreateBlock(level.blocksX[i], level.blocksY[i], i + 1);
        }

        OneSaveLevel saveLevel = ReturnSaveLevels(SaveManager.ReturnSaveFile(), levelDifficulty)[levelID];
        bestMoves = saveLevel.bestMoves;
        UIM.SetIngameTexts(levelID + 1, levelDifficulty, movesForThreeStars, bestMoves, saveLevel.stars);
        UIM.SetHintsCount(HM.numberOfHints);
        GM.StartPlaying();
    }

    public void ResetGame()
    {
        horizontalSmallBlocks.ResetAllBlocks();
        horizontalBigBlocks.ResetAllBlocks();
        verticalSmallBlocks.ResetAllBlocks();
        verticalBigBlocks.ResetAllBlocks();
        redBlock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the most stars and the fewest moves, then unlocks the next level, or after the last
    /// level of a difficulty the first level of the next one.
    /// </summary>
    public void SaveGameAndUnlocknextLevel()
    {
        Save save = SaveManager.ReturnSaveFile();
        List<OneSaveLevel> levels = ReturnSaveLevels(save, levelDifficulty);
        OneSaveLevel saveLevel = levels[levelID];
        // Stars only ever rise. A bestMoves of 0 means no win yet. With 14 saved, a win in 12
        // stores 12, while a win in 16 keeps 14.
        if (GM.stars > saveLevel.stars)
        {
            saveLevel.stars = GM.stars;
        }
        if (saveLevel.bestMoves == 0 || GM.actualMoves < saveLevel.bestMoves)
        {
            saveLevel.bestMoves = GM.actualMoves;
        }
        bestMoves = saveLevel.bestMoves;

        int totalStars = 0;
        foreach (OneSaveLevel level in levels)
        {
            totalStars += level.stars;
        }
        // This is true for the last index. With 16 levels, that is levelID 15.
        loadNextMode = levelID + 1 == levels.Count;
        switch (levelDifficulty)
        {
            case 0:
                save.totalBeginnerStars = totalStars;
                break;
            case 1:
                save.totalIntermediateStars = totalStars;
                break;
            case 2:
                save.totalAdvancedStars = totalStars;
                break;
            case 3:
                save.totalExpertStars = totalStars;
                break;
        }

        if (!loadNextMode)
        {
            // levelID + 2 is the one-based number of the next level. Winning levelID 3 (level 4)
            // unlocks level 5, which is index 4.
            UnlockLevel(save, levelDifficulty, levelID + 2);
        }
        else if (levelDifficulty < 3)
        {
            // Winning the last expert level unlocks nothing.
            UnlockLevel(save, levelDifficulty + 1, 1);
        }
        SaveManager.SaveSaveFile(save);
    }

    // levelNumber counts from 1, like lastUnlocked
    void UnlockLevel(Save save, int difficulty, int levelNumber)
    {
        ReturnSaveLevels(save, difficulty)[levelNumber - 1].locked = 0;
        switch (difficulty)
        {
            case 0:
                // Max keeps the last unlocked number from dropping when an earlier level is won
                // again.
                save.lastUnlockedBeginner = Mathf.Max(save.lastUnlockedBeginner, levelNumber);
                break;
            case 1:
                save.lastUnlockedIntermediate = Mathf.Max(save.lastUnlockedIntermediate, levelNumber);
                break;
            case 2:
                save.lastUnlockedAdvanced = Mathf.Max(save.lastUnlockedAdvanced, levelNumber);
                break;
            case 3:
                save.lastUnlockedExpert = Mathf.Max(save.lastUnlockedExpert, levelNumber);
                break;
        }
    }

    BlocksDispenser ReturnDispenser(int length, bool rotation)
    {
        if (rotation)
        {
            // Any length other than 2 takes the big dispenser.
            return length == 2 ? horizontalSmallBlocks : horizontalBigBlocks;
        }
        return length == 2 ? verticalSmallBlocks : verticalBigBlocks;
    }

    List<Level> ReturnLevels(int difficulty)
    {
        switch (difficulty)
        {
            case 1:
                return LevelFileManager.intermedLevels;
            case 2:
                return LevelFileManager.advancedLevels;
            case 3:
                return LevelFileManager.expertLevels;
        }
        // Difficulty 0 and any value outside 1 to 3 fall back to the beginner list.
        return LevelFileManager.begginerLevels;
    }

    List<OneSaveLevel> ReturnSaveLevels(Save save, int difficulty)
    {
        switch (difficulty)
        {
            case 1:
                return save.intermediateLevelsSave;
            case 2:
                return save.advancedLevelsSave;
            case 3:
                return save.expertLevelsSave;
        }
        return save.begginerLevelsSave;
    }
}
