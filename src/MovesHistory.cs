/// <summary>
/// One move: a block's game id, the direction (0 up, 1 right, 2 down, 3 left) and the number of
/// cells.
/// </summary>
public class MovesHistory
{
    public int id;
    public int direction;
    public int numberOfMoves;

    public MovesHistory(int id, int direction, int numberOfMoves)
    {
        this.id = id;
        this.direction = direction;
        this.numberOfMoves = numberOfMoves;
    }
}
