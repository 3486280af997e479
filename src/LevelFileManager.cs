/*
 * Loads level and hint definitions from two text files in persistent storage, copying them from
 * the packaged assets when needed. FirstStart deletes and recopies both files, while Init copies
 * only missing ones; both then parse the files. Each line becomes a Level or Hints object, sorted
 * into one of four static lists by its first character, 0 to 3. Other classes index these lists
 * directly after loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class LevelFileManager : MonoBehaviour
{
    string[] levelStrings;
    string[] hintStrings;
    string levelFile = "Levels.dat";
    string hintFile = "Hints.dat";

    [Header("Levels lists")]
    public static List<Level> begginerLevels = new List<Level>();
    public static List<Level> intermedLevels = new List<Level>();
    public static List<Level> advancedLevels = new List<Level>();
    public static List<Level> expertLevels = new List<Level>();
    [Header("Hints lists")]
    public static List<Hints> begginerHints = new List<Hints>();
    public static List<Hints> intermedHints = new List<Hints>();
    public static List<Hints> advancedHints = new List<Hints>();
    public static List<Hints> expertHints = new List<Hints>();

    //Funkcja wywoływana przy pierwszym włączeniu aplikacji
    public IEnumerator FirstStart()
    {
        //Usunięcie i kopiowanie plików z poziomami
        if (File.Exists(GetPath(levelFile)))
        {
            File.Delete(GetPath(levelFile));
        }
        yield return new WaitForEndOfFrame();
        if (File.Exists(GetPath(hintFile)))
        {
            File.Delete(GetPath(hintFile));
        }
        yield return new WaitForEndOfFrame();
        // The copies run one after the other, and both finish before parsing starts.
        yield return StartCoroutine(CopyLevelFiles(levelFile));
        yield return StartCoroutine(CopyLevelFiles(hintFile));
        LoadLevelsFiles();
    }

    public IEnumerator Init()
    {
        if (!File.Exists(GetPath(levelFile)))
        {
            yield return StartCoroutine(CopyLevelFiles(levelFile));
        }
        if(!File.Exists(GetPath(hintFile)))
        {
            yield return StartCoroutine(CopyLevelFiles(hintFile));
        }
        LoadLevelsFiles();
    }

    void LoadLevelsFiles()
    {
        string s = File.ReadAllText(GetPath(levelFile));
        string h = File.ReadAllText(GetPath(hintFile));
        // If either file is empty, nothing is parsed and every list keeps its current contents.
        if (s == string.Empty || h == string.Empty)
            return;

        levelStrings = s.Split('\n');
        hintStrings = h.Split('\n');

        // Splitting on '\n' leaves a last piece that is skipped, so each file must end with a
        // newline or its final line is lost. For example, "0...\n1...\n" splits into three pieces,
        // and the last is empty.
        for (int i = 0; i < levelStrings.Length-1; i++)
        {
            // Every line before the last must be non-empty, and its first character picks the
            // list; a line starting with anything else is dropped. List order follows file order.
            if (levelStrings[i][0] == '0' || levelStrings[i][0] == 0)
            {
                begginerLevels.Add(new Level(levelStrings[i])); //Przypisanie poziomu do listy
            }
            if (levelStrings[i][0] == '1' || levelStrings[i][0] == 1)
            {
                intermedLevels.Add(new Level(levelStrings[i])); //Przypisanie poziomu do listy
            }
            if (levelStrings[i][0] == '2' || levelStrings[i][0] == 2)
            {
                advancedLevels.Add(new Level(levelStrings[i])); //Przypisanie poziomu do listy
            }
            if (levelStrings[i][0] == '3' || levelStrings[i][0] == 3)
            {
                expertLevels.Add(new Level(levelStrings[i])); //Przypisanie poziomu do listy
            }
        }
        for (int i = 0; i < hintStrings.Length-1; i++)
        {
            if (hintStrings[i][0] == '0' || hintStrings[i][0] == 0)
            {
                begginerHints.Add(new Hints(hintStrings[i]));
            }
            if (hintStrings[i][0] == '1' || hintStrings[i][0] == 1)
            {
                intermedHints.Add(new Hints(hintStrings[i]));
            }
            if (hintStrings[i][0] == '2' || hintStrings[i][0] == 2)
            {
                advancedHints.Add(new Hints(hintStrings[i]));
            }
            if (hintStrings[i][0] == '3' || hintStrings[i][0] == 3)
            {
                expertHints.Add(new Hints(hintStrings[i]));
            }
        }
    }

    IEnumerator CopyLevelFiles(string file)
    {
        // Reads the packaged file from the path GetFirstPath builds and writes the downloaded
        // bytes whole to the persistent path.
        string assetsPath = GetFirstPath(file);
        WWW w = new WWW(assetsPath);
        yield return w;
        File.WriteAllBytes(GetPath(file), w.bytes);
        w.Dispose();
        w = null;
        yield return null;
    }

    public static string GetFirstPath(string file)
    {
        // Points inside the application package at its assets folder, the form used to read
        // packaged files on Android.
        return "jar:file://" + Application.dataPath + "!/assets/" + file;
    }

    public static string GetPath(string file)
    {
        return Application.persistentDataPath + "/" + file;
    }
}
