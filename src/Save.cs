using System.Collections.Generic;

/// <summary>
/// The save file. lastUnlocked counts levels from 1, and 0 means the difficulty is not reached.
/// </summary>
public class Save
{
    public int totalBeginnerStars;
    public int totalIntermediateStars;
    public int totalAdvancedStars;
    public int totalExpertStars;
    public int lastUnlockedBeginner;
    public int lastUnlockedIntermediate;
    public int lastUnlockedAdvanced;
    public int lastUnlockedExpert;
    public List<OneSaveLevel> begginerLevelsSave = new List<OneSaveLevel>();
    public List<OneSaveLevel> intermediateLevelsSave = new List<OneSaveLevel>();
    public List<OneSaveLevel> advancedLevelsSave = new List<OneSaveLevel>();
    public List<OneSaveLevel> expertLevelsSave = new List<OneSaveLevel>();
    public int numberOfHints;
}
