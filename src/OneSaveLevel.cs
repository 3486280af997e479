/// <summary>
/// Saved state of one level: stars earned, 1 when locked, and the fewest moves it was solved in
/// (0 when never solved).
/// </summary>
public class OneSaveLevel
{
    public int stars;
    public int locked;
    public int bestMoves;
}
