using System.Collections.Generic;

/// <summary>
/// One line of Levels.dat: "difficulty;target;red block column;x,y,length,h|v;...". A block's
/// anchor is its left cell when horizontal and its top cell when vertical.
/// </summary>
public class Level
{
    public int difficulty;
    public int movesForThreeStars;
    public int redBlockPosition;
    public List<int> blocksX = new List<int>();
    public List<int> blocksY = new List<int>();
    public List<int> blocksLength = new List<int>();
    public List<bool> blocksRotation = new List<bool>();

    public Level(string line)
    {
        string[] parts = line.Trim().Split(';');
        difficulty = int.Parse(parts[0]);
        movesForThreeStars = int.Parse(parts[1]);
        redBlockPosition = int.Parse(parts[2]);
        for (int i = 3; i < parts.Length; i++)
        {
            string[] block = parts[i].Split(',');
            blocksX.Add(int.Parse(block[0]));
            blocksY.Add(int.Parse(block[1]));
            blocksLength.Add(int.Parse(block[2]));
            blocksRotation.Add(block[3] == "h");
        }
    }
}
