// Does the Unity player's part: begins a fresh world, builds the scene, runs frames of 1/60 s,
// takes the player's commands and prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// Each Command call runs one command, lets 150 frames pass and returns the printed screens. An
/// error, or a quit, returns a short message and runs no more frames.
/// </summary>
public class Host
{
    public Scene scene;
    const float frame = 1f / 60f;
    /// <summary>
    /// 150 frames of 1/60 s are 2.5 s of game time. They run at Start and after each accepted
    /// command, before the screen is printed.
    /// </summary>
    const int settleFrames = 150;
    /// <summary>
    /// A drag takes 12 frames: one Began frame, 10 Moved frames and one Ended frame.
    /// </summary>
    const int dragFrames = 10;

    public Host(string persistentDataPath, int width = 1080, int height = 1920, string dataPath = null)
    {
        // dataPath defaults to an Assets folder beside the running program.
        World.Begin(dataPath ?? Path.Combine(AppContext.BaseDirectory, "Assets"), persistentDataPath, width, height);
        // These lists are static, so they outlive any earlier Host in the same process. They are
        // emptied before the new Scene is built.
        LevelFileManager.begginerLevels.Clear();
        LevelFileManager.intermedLevels.Clear();
        LevelFileManager.advancedLevels.Clear();
        LevelFileManager.expertLevels.Clear();
        LevelFileManager.begginerHints.Clear();
        LevelFileManager.intermedHints.Clear();
        LevelFileManager.advancedHints.Clear();
        LevelFileManager.expertHints.Clear();
        // World.Begin runs first, so the scene's objects are made in the fresh world.
        scene = new Scene();
    }

    public bool Quit { get { return World.quitRequested; } }

    public string Start()
    {
        Run(settleFrames);
        return Screen();
    }

    public string Command(string line)
    {
        // Splitting drops empty entries, so extra spaces between words are accepted. The whole
        // line is kept for error messages.
        string error = Do(line, line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (error != null)
            return error + "\n";
        // After a quit, no frames run and no screen is printed.
        if (Quit)
            return "the game has quit\n";
        Run(settleFrames);
        return Screen();
    }

    string Do(string line, string[] words)
    {
        // An empty line gives command "", which falls through to "unknown command".
        string command = words.Length > 0 ? words[0] : "";
        if (command == "tap" && words.Length == 2)
        {
            // The first object with this name is clicked if it has a touchable tk2dUIItem and is
            // the first collider hit by a ray from the camera through its own screen point. A name
            // shared by several buttons, such as LoadMainMenu, is therefore resolved to the one
            // that is visible and not covered by another collider.
            foreach (GameObject obj in World.objects)
            {
                tk2dUIItem item = obj.GetComponent<tk2dUIItem>();
                RaycastHit hit;
                if (obj.name == words[1] && item != null && item.CanBeTouched
                    && Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(obj.transform.position)), out hit) && hit.collider.gameObject == obj)
                {
                    item.SimulateClick();
                    return null;
                }
            }
            return "cannot tap " + words[1] + " now";
        }
        int[] cells = new int[4];
        if (command == "drag" && words.Length == 5)
        {
            for (int i = 0; i < 4; i++)
            {
                // All four numbers must be integers from 0 to 5. One bad value rejects the whole
                // line and no drag is made.
                if (!int.TryParse(words[i + 1], out cells[i]) || cells[i] < 0 || cells[i] > 5)
                    return "cells are 0 to 5: " + line;
            }
            // Cells are "drag x1 y1 x2 y2" on the board grid. y grows upward, so y 5 is the top
            // row that PrintBoard prints first.
            Drag(CellOnScreen(cells[0], cells[1]), CellOnScreen(cells[2], cells[3]));
            return null;
        }
        float seconds;
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // The cast truncates, so "wait 0.5" runs about 30 frames and fractions of a frame are
            // dropped. A negative time runs nothing, and Command still adds the 150 settle frames
            // afterwards.
            Run((int)(seconds / frame));
            return null;
        }
        if (command == "back" && words.Length == 1)
            World.PressKey(KeyCode.Escape);
        else if (command == "focus" && words.Length == 2 && (words[1] == "on" || words[1] == "off"))
            World.SetFocus(words[1] == "on");
        else if (command == "quit" && words.Length == 1)
            Application.Quit();
        else if (command != "show" || words.Length != 1)
            return "unknown command: " + line;
        return null;
    }

    void Drag(Vector3 from, Vector3 to)
    {
        // With from x 100 and to x 300, the Moved touches fall at x 120, 140 and so on up to 300.
        // The last Moved touch is already at `to`. The touches are cleared at the end so that no
        // touch remains in later frames.
        World.SetTouch(TouchPhase.Began, from);
        World.RunFrame(frame);
        for (int i = 1; i <= dragFrames; i++)
        {
            World.SetTouch(TouchPhase.Moved, Vector3.Lerp(from, to, (float)i / dragFrames));
            World.RunFrame(frame);
        }
        World.SetTouch(TouchPhase.Ended, to);
        World.RunFrame(frame);
        World.ClearTouches();
    }

    Vector3 CellOnScreen(int x, int y)
    {
        // Cell (x, y) is 1.5 units per step from the board's origin. For example, (2, 3) is
        // board.position + (3, 4.5). This is the anchor point that PrintBoard rounds block
        // positions to.
        return Camera.main.WorldToScreenPoint(scene.board.position + new Vector3(x * 1.5f, y * 1.5f));
    }

    void Run(int frames)
    {
        // The loop stops early once the game asks to quit.
        for (int i = 0; i < frames && !Quit; i++)
            World.RunFrame(frame);
    }

    public string Screen()
    {
        StringBuilder text = new StringBuilder();
        // Screens print in the order Scene built them. Only screens that are active and inside the
        // camera's width are printed.
        foreach (GameObject screen in scene.screens)
        {
            if (screen.activeInHierarchy && InView(screen.transform))
                Print(screen.transform, 0, text);
        }
        return text.ToString();
    }

    void Print(Transform tr, int depth, StringBuilder text)
    {
        // Each depth adds two spaces of indent. A label adds its text and a positive font size, a
        // disabled collider adds [off], a position adds @, and a scale other than one adds its x.
        text.Append(' ', depth * 2).Append(tr.name);
        TextMeshPro label = tr.GetComponent<TextMeshPro>();
        if (label != null)
            text.Append(" \"" + label.text + "\"" + (label.fontSize > 0 ? " " + label.fontSize.ToString(CultureInfo.InvariantCulture) : ""));
        if (tr.GetComponent<tk2dUIItem>() != null && !tr.GetComponent<BoxCollider>().enabled)
            text.Append(" [off]");
        // Only x and y are tested, so objects moved only in depth, like the popup panels at z -6,
        // print no position.
        if (new Vector3(tr.localPosition.x, tr.localPosition.y) != Vector3.zero)
            text.Append(" @" + tr.localPosition);
        if (tr.localScale != Vector3.one)
            text.Append(" x" + tr.localScale.x.ToString(CultureInfo.InvariantCulture));
        text.AppendLine();
        // The board's line is followed by its 6 by 6 grid, one level deeper.
        if (tr == scene.board)
            PrintBoard(depth + 1, text);
        foreach (Transform child in tr)
        {
            // Children need activeSelf only, because their parents were already checked. Blocks
            // and dispensers are left out, and so are the dispensers' pooled blocks; blocks appear
            // only through the grid.
            if (child.gameObject.activeSelf && InView(child) && child.GetComponent<Blocks>() == null && child.GetComponent<BlocksDispenser>() == null)
                Print(child, depth + 1, text);
        }
    }

    // top row first: R the red block, A, B, ... the others by game id, '.' a free cell
    void PrintBoard(int depth, StringBuilder text)
    {
        // A zero char marks a free cell and prints as '.'.
        char[,] cells = new char[6, 6];
        foreach (Transform child in scene.board)
        {
            Blocks block = child.GetComponent<Blocks>();
            if (block == null || !child.gameObject.activeSelf)
                continue;
            // Positions are rounded to the nearest 1.5-unit cell, so a block partway through a
            // slide shows in its nearest cell.
            int x = Mathf.RoundToInt(child.localPosition.x / 1.5f);
            int y = Mathf.RoundToInt(child.localPosition.y / 1.5f);
            for (int i = 0; i < block.length; i++)
            {
                // Horizontal blocks fill rightward from their anchor and vertical blocks fill
                // downward. For example, a vertical length-3 block at (4, 5) fills (4, 5), (4, 4)
                // and (4, 3).
                int cx = block.rotation ? x + i : x;
                int cy = block.rotation ? y : y - i;
                if (cx >= 0 && cx < 6 && cy >= 0 && cy < 6)
                    cells[cx, cy] = block.tag == "redBlock" ? 'R' : (char)('A' + block.gameId - 1);
            }
        }
        for (int y = 5; y >= 0; y--)
        {
            text.Append(' ', depth * 2);
            for (int x = 0; x < 6; x++)
                text.Append(cells[x, y] == 0 ? '.' : cells[x, y]).Append(x < 5 ? " " : "\n");
        }
    }

    // at the middle of its collider where it has one
    bool InView(Transform tr)
    {
        BoxCollider box = tr.GetComponent<BoxCollider>();
        // Only the horizontal screen position is tested, so objects pushed sideways out of the
        // camera are hidden whatever their height.
        float x = Camera.main.WorldToScreenPoint(box != null ? box.middle : tr.position).x;
        return x >= 0 && x <= Camera.main.pixelWidth;
    }
}
