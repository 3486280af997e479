using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host's scene with the host's own commands, from a fresh world and data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected StringWriter log = new StringWriter();
    protected Host host;
    protected string screen;

    protected GameTest()
    {
        Console.SetOut(log);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
    }

    protected Scene scene { get { return host.scene; } }

    protected string Start(int width = 1080, int height = 1920, string assets = null)
    {
        host = new Host(data, width, height, assets);
        return screen = host.Start();
    }

    protected string Do(params string[] commands)
    {
        foreach (string command in commands)
            screen = host.Command(command);
        return screen;
    }

    protected string Restart()
    {
        Do("quit");
        return Start();
    }

    // opens a level of a difficulty from the main menu
    protected string Open(int difficulty, int level)
    {
        Do("tap LoadDifficultySelection", "tap diff_" + difficulty);
        return Do("tap Level" + level);
    }

    // drags the blocks as the level's hint says, from its current board
    protected string PlayHint(int first = 0)
    {
        Hints hint = Hint(scene.LM.levelDifficulty, scene.LM.levelID);
        for (int i = first; i < hint.moves.Count; i++)
        {
            MovesHistory move = hint.moves[i];
            Vector3 at = scene.GM.ReturnBlock(move.id).transform.localPosition;
            int x = Mathf.RoundToInt(at.x / 1.5f);
            int y = Mathf.RoundToInt(at.y / 1.5f);
            int dx = move.direction == 1 ? 1 : move.direction == 3 ? -1 : 0;
            int dy = move.direction == 0 ? 1 : move.direction == 2 ? -1 : 0;
            Do("drag " + x + " " + y + " " + (x + dx * move.numberOfMoves) + " " + (y + dy * move.numberOfMoves));
        }
        return screen;
    }

    // one frame with a finger at board cell (x, y) in that phase; it is gone after the frame
    protected void Finger(TouchPhase phase, int x, int y)
    {
        World.SetTouch(phase, Camera.main.WorldToScreenPoint(scene.board.position + new Vector3(x * 1.5f, y * 1.5f)));
        World.RunFrame(1 / 60f);
        World.ClearTouches();
    }

    protected static Hints Hint(int difficulty, int levelID)
    {
        return new[] { LevelFileManager.begginerHints, LevelFileManager.intermedHints, LevelFileManager.advancedHints, LevelFileManager.expertHints }[difficulty][levelID];
    }

    // the save as written in the data folder
    protected Save Saved()
    {
        using (FileStream file = File.OpenRead(Path.Combine(data, "Save.xml")))
            return (Save)new System.Xml.Serialization.XmlSerializer(typeof(Save)).Deserialize(file);
    }

    protected void Edit(Action<Save> change)
    {
        Save save = SaveManager.ReturnSaveFile();
        change(save);
        SaveManager.SaveSaveFile(save);
    }

    // the printed lines from the first line that starts with start, up to the next at its depth
    protected static string Part(string text, string start)
    {
        string[] lines = text.Split('\n');
        int first = Array.FindIndex(lines, l => l.TrimStart().StartsWith(start));
        if (first < 0)
            return "";
        int depth = lines[first].Length - lines[first].TrimStart().Length;
        int last = first + 1;
        while (last < lines.Length && lines[last].Length - lines[last].TrimStart().Length > depth)
            last++;
        return string.Join("\n", lines, first, last - first);
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        if (Directory.Exists(data))
            Directory.Delete(data, true);
    }
}
