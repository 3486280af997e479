/*
 * Holds one loaded Save in a static field and mirrors it to Save.xml through XmlSerializer.
 * CreateSaveFile writes a starting save only when no file exists. LoadSaveFile then reads the
 * file, and on a first run pads each difficulty's list with locked entries and writes it back.
 * SaveSaveFile both replaces the cached Save and overwrites the file, so ReturnSaveFile gives null
 * until a load or save has run.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps the save file in persistentDataPath, with one entry per level of each difficulty.
/// </summary>
public static class SaveManager
{
    static string saveFile = "Save.xml";
    static int startingHints = 3;
    static Save save;
    static XmlSerializer serializer = new XmlSerializer(typeof(Save));

    // A fresh save has every level locked but the first beginner one.
    public static IEnumerator CreateSaveFile()
    {
        if (!File.Exists(LevelFileManager.GetPath(saveFile)))
        {
            Save newSave = new Save();
            AddLockedLevels(newSave);
            // Needs at least one beginner level counted by LevelFileManager, or index 0 does not
            // exist.
            newSave.begginerLevelsSave[0].locked = 0;
            newSave.lastUnlockedBeginner = 1;
            newSave.numberOfHints = startingHints;
            SaveSaveFile(newSave);
        }
        yield return null;
    }

    // A new game version may bring more levels, which are added locked.
    public static IEnumerator LoadSaveFile(bool firstRun)
    {
        // Throws when the file is missing, so CreateSaveFile has to run first.
        using (FileStream stream = File.OpenRead(LevelFileManager.GetPath(saveFile)))
        {
            save = (Save)serializer.Deserialize(stream);
        }
        if (firstRun)
        {
            AddLockedLevels(save);
            SaveSaveFile(save);
        }
        yield return null;
    }

    public static Save ReturnSaveFile()
    {
        return save;
    }

    public static void SaveSaveFile(Save saveToWrite)
    {
        save = saveToWrite;
        using (FileStream stream = File.Create(LevelFileManager.GetPath(saveFile)))
        {
            serializer.Serialize(stream, saveToWrite);
        }
    }

    static void AddLockedLevels(Save saveToFill)
    {
        AddLockedLevels(saveToFill.begginerLevelsSave, LevelFileManager.begginerLevels.Count);
        AddLockedLevels(saveToFill.intermediateLevelsSave, LevelFileManager.intermedLevels.Count);
        AddLockedLevels(saveToFill.advancedLevelsSave, LevelFileManager.advancedLevels.Count);
        AddLockedLevels(saveToFill.expertLevelsSave, LevelFileManager.expertLevels.Count);
    }

    static void AddLockedLevels(List<OneSaveLevel> levels, int count)
    {
        // Only grows the list, so existing entries keep their stars and lock state.
        while (levels.Count < count)
        {
            levels.Add(new OneSaveLevel { locked = 1 });
        }
    }
}
