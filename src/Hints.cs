using System.Collections.Generic;

/// <summary>
/// One line of Hints.dat: "difficulty;id,direction,cells;...", the moves of a shortest solution.
/// </summary>
public class Hints
{
    public int difficulty;
    public List<MovesHistory> moves = new List<MovesHistory>();

    public Hints(string line)
    {
        string[] parts = line.Trim().Split(';');
        difficulty = int.Parse(parts[0]);
        for (int i = 1; i < parts.Length; i++)
        {
            string[] move = parts[i].Split(',');
            moves.Add(new MovesHistory(int.Parse(move[0]), int.Parse(move[1]), int.Parse(move[2])));
        }
    }
}
