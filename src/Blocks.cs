/*
 * Represents one sliding block of two or three cells on a 6x6 grid and keeps the shared occupancy
 * array GM.gameBlocks in step with where the block sits. Cells are 1.5 local units apart, so a
 * cell index is localPosition / 1.5 rounded. A horizontal block covers its anchor cell and the
 * cells to its right; a vertical block covers its anchor cell and the cells below. Clicked records
 * the start cell and computes how far the block may slide, and MoveToClosestPoint snaps it to the
 * grid, clears the old cells, fills the new ones and records the move. MoveBack reverses a
 * recorded move for undo, and AddMoveToHistory calls GM.LevelWon when the red block's anchor
 * reaches column 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blocks : MonoBehaviour
{
    [Header("Info about block")]
    public int id;
    /// <summary>
    /// Identifier matched against history entries, hint moves and GM.ReturnBlock.
    /// </summary>
    public int gameId;
    /// <summary>
    /// True for blocks that slide along x; false for blocks that slide along y.
    /// </summary>
    public bool rotation;
    /// <summary>
    /// The code treats 2 as a short block and any other value as three cells.
    /// </summary>
    public int length;
    public bool playing;
    /// <summary>
    /// Set while a snap tween runs or a finger drags the block; Clicked refuses new grabs while it
    /// is true.
    /// </summary>
    public bool moving;
    private Transform tr;
    bool clicked;
    Vector2 oldPosition;
    public Vector2 actualMousePosition;
    public Vector2 localMousePosition;
    /// <summary>
    /// Anchor cell at grab or undo time; SetBoundaries and SetNewBlockPosition read it together
    /// with oldPosY.
    /// </summary>
    int oldPosX;
    int oldPosY;
    /// <summary>
    /// Lowest and highest grid index, 0 to 5, the block's cells may reach along its axis; written
    /// by SetBoundaries and read by the drag code.
    /// </summary>
    public int boundMin;
    public int boundMax;
    public float offset;
    GameManager GM;
    string redBlockTag = "redBlock";
    string GameManagerLocation = "Managers/Game/GameManager";

    void Awake()
    {
        tr = transform;
    }

    void Start()
    {
    }

    public void Init()
    {
        // GM is looked up first because SetBlockPosition writes into GM.gameBlocks.
        GetGameManager();
        SetBlockPosition();
    }

    public void InitBoundaries()
    {
        SetBoundaries();
    }

    void GetGameManager()
    {
        if (GM == null)
        {
            // Found once by hierarchy path and cached; later calls reuse it.
            GM = GameObject.Find(GameManagerLocation).GetComponent<GameManager>();
        }
    }

    //Ustawia pozycję bloku na pozycję logiczną
    void SetBlockPosition()
    {
        // A block at local (4.5, 3) has its anchor in cell (3, 2). The marked cells must stay
        // inside 0 to 5.
        int x = Mathf.RoundToInt(tr.localPosition.x / 1.5f);
        int y = Mathf.RoundToInt(tr.localPosition.y / 1.5f);
        GM.gameBlocks[x, y] = true;
        if (length == 2)
        {
            if (rotation == true)
            {
                GM.gameBlocks[x + 1, y] = true;
            }
            else
            {
                GM.gameBlocks[x, y - 1] = true;
            }
        }
        else
        {
            if (rotation == true)
            {
                GM.gameBlocks[x + 1, y] = true;
                GM.gameBlocks[x + 2, y] = true;
            }
            else
            {
                GM.gameBlocks[x, y - 1] = true;
                GM.gameBlocks[x, y - 2] = true;
            }
        }
    }

    //Ustawia boundariesy
    void SetBoundaries()
    {
        // Horizontal case: scan left from the anchor to the first occupied cell or the edge, then
        // right from the tail cell. For a length-2 block at x = 2 with cell 0 occupied and free
        // cells on the right, the left scan stops at i = 2, giving boundMin = 1, and the right
        // scan reaches column 6, giving boundMax = 5.
        int i = 1;
        if (rotation == true)
        {
            while (oldPosX - i >= 0 && !GM.gameBlocks[oldPosX - i, oldPosY])
            {
                i++;
            }
            boundMin = (oldPosX - i) + 1;
            if (boundMin < 0)
                boundMin = 0;
            i = 1;
            while (oldPosX + (length - 1) + i < 6 && !GM.gameBlocks[oldPosX + (length - 1) + i, oldPosY])
            {
                i++;
            }
            boundMax = (oldPosX + (length - 1) + i) - 1;
            if (boundMax > 5)
                boundMax = 5;
        }
        else
        {
            // Vertical case: scan down from the bottom cell, y - (length - 1), and up from the
            // anchor, so boundMin limits the bottom cell and boundMax limits the anchor.
            while (oldPosY - (length - 1) - i >= 0 && !GM.gameBlocks[oldPosX, oldPosY - (length - 1) - i])
            {
                i++;
            }
            boundMin = (oldPosY - (length - 1) - i) + 1;
            if (boundMin < 0)
                boundMin = 0;
            i = 1;
            while (oldPosY + i < 6 && !GM.gameBlocks[oldPosX, oldPosY + i])
            {
                i++;
            }
            boundMax = (oldPosY + i) - 1;
            if (boundMax > 5)
                boundMax = 5;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    //Sprawdza czy kliknięto na blok
    public bool Clicked()
    {
        // Grabs are refused while the block is moving or while a hint is active for another block;
        // the false return keeps SwipeManager from dragging.
        if (moving == true || (GM.HM.enabledHint == true && GM.HM.hintBlockID != gameId))
            return false;
        // The start cell is stored so the drop can clear the cells the block left and compare old
        // and new positions.
        oldPosition = tr.localPosition;
        oldPosX = Mathf.RoundToInt(oldPosition.x / 1.5f);
        oldPosY = Mathf.RoundToInt(oldPosition.y / 1.5f);
        // Bounds come from the grid at grab time; the block's own cells are still marked, but both
        // scans start outside them.
        SetBoundaries();
        clicked = true;
        GM.GFM.AM.PlayTileSwipeSound();
        return true;
    }

    //ustawia nową pozycję logiczną bloku
    void SetNewBlockPosition(bool addHistory)
    {
        // Old cells are cleared before new cells are set, so any overlap stays marked. A
        // horizontal length-2 block moving from x = 1 to x = 2 clears cells 1 and 2, then sets
        // cells 2 and 3.
        int newPosX = Mathf.RoundToInt(tr.localPosition.x / 1.5f);
        int newPosY = Mathf.RoundToInt(tr.localPosition.y / 1.5f);
        GM.gameBlocks[oldPosX, oldPosY] = false;
        if (length == 2)
        {
            if (rotation == true)
            {
                GM.gameBlocks[oldPosX + 1, oldPosY] = false;
            }
            else
            {
                GM.gameBlocks[oldPosX, oldPosY - 1] = false;
            }
        }
        else
        {
            if (rotation == true)
            {
                GM.gameBlocks[oldPosX + 1, oldPosY] = false;
                GM.gameBlocks[oldPosX + 2, oldPosY] = false;
            }
            else
            {
                GM.gameBlocks[oldPosX, oldPosY - 1] = false;
                GM.gameBlocks[oldPosX, oldPosY - 2] = false;
            }
        }

        GM.gameBlocks[newPosX, newPosY] = true;
        if (length == 2)
        {
            if (rotation == true)
            {
                GM.gameBlocks[newPosX + 1, newPosY] = true;
            }
            else
            {
                GM.gameBlocks[newPosX, newPosY - 1] = true;
            }
        }
        else
        {
            if (rotation == true)
            {
                GM.gameBlocks[newPosX + 1, newPosY] = true;
                GM.gameBlocks[newPosX + 2, newPosY] = true;
            }
            else
            {
                GM.gameBlocks[newPosX, newPosY - 1] = true;
                GM.gameBlocks[newPosX, newPosY - 2] = true;
            }
        }

        // Only player drops pass true; undo replays pass false so reversing a move adds no entry.
        if (addHistory == true)
        {
            AddMoveToHistory(newPosX, newPosY);
            // During a hint, landing the hinted block on newPosition completes the step; any other
            // real move is undone at once.
            if (GM.HM.enabledHint == true)
            {
                if (gameId == GM.HM.hintBlockID)
                {
                    if (tr.localPosition == GM.HM.newPosition)
                    {
                        GM.HM.moveDone = true;
                    }
                    else
                    {
                        if (oldPosition.x != tr.localPosition.x || oldPosition.y != tr.localPosition.y)
                        {
                            GM.UndoMove();
                        }
                    }
                }
                else
                {
                    if (oldPosition.x != tr.localPosition.x || oldPosition.y != tr.localPosition.y)
                    {
                        GM.UndoMove();
                    }
                }
            }
        }
    }

    //poruszanie się do najbliższego miejsca w siatce
    public void MoveToClosest()
    {
        if (!moving)
        {
            StartCoroutine(MoveToClosestPoint(false, false));
        }
    }
    public void TouchMoveToClosest()
    {
        if (!moving)
        {
            StartCoroutine(MoveToClosestPoint(true, true));
        }
    }
    IEnumerator MoveToClosestPoint(bool wasPos, bool addHistory)
    {
        moving = true;
        // Each axis is rounded to the nearest multiple of 1.5, so a drop at x = 3.9 snaps to 4.5.
        Vector3 newPosition = new Vector3(Mathf.Round(tr.localPosition.x / 1.5f) * 1.5f, Mathf.Round(tr.localPosition.y / 1.5f) * 1.5f);
        yield return StartCoroutine(Tween.MoveToLocalPosition(tr, newPosition, 0.05f));
        // True means the block may have changed cells, so old cells are cleared; false only marks
        // the current cells.
        if (wasPos)
        {
            SetNewBlockPosition(addHistory);
        }
        else
        {
            SetBlockPosition();
        }
        moving = false;
    }

    void AddMoveToHistory(int x, int y)
    {
        // A drop back on the start cell records nothing and counts no move.
        if (oldPosX == x && oldPosY == y)
            return;

        // Direction codes: 0 is +y, 1 is +x, 2 is -y and 3 is -x, each with a cell count. Moving
        // from (1, 3) to (4, 3) records direction 1 with 3 moves.
        if (oldPosX == x)
        {
            if (y > oldPosY)
                GM.movesHistory.Add(new MovesHistory(gameId, 0, y - oldPosY));
            else if (y < oldPosY)
                GM.movesHistory.Add(new MovesHistory(gameId, 2, oldPosY - y));
        }
        else if (oldPosY == y)
        {
            if (x > oldPosX)
                GM.movesHistory.Add(new MovesHistory(gameId, 1, x - oldPosX));
            else if (x < oldPosX)
                GM.movesHistory.Add(new MovesHistory(gameId, 3, oldPosX - x));
        }
        // A slide of several cells counts as one move.
        GM.AddAndUpdateMoves();
        // The win check runs after the move is recorded and counted.
        if (tag == redBlockTag && x == 4)
        {
            GM.LevelWon();
        }
    }

    public void MoveBack(int direction, int moves)
    {
        // The start cell is recorded as in Clicked so SetNewBlockPosition can clear it after the
        // reversed move.
        oldPosition = tr.localPosition;
        oldPosX = Mathf.RoundToInt(oldPosition.x / 1.5f);
        oldPosY = Mathf.RoundToInt(oldPosition.y / 1.5f);
        // Each case moves against the recorded direction, so direction 0 moves down by moves *
        // 1.5. The position jumps at once, and the coroutine then rounds it and updates the grid
        // without adding history.
        switch (direction)
        {
            case 0:
                tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y - (moves * 1.5f));
                StartCoroutine(MoveToClosestPoint(true, false));
                break;
            case 1:
                tr.localPosition = new Vector3(tr.localPosition.x - (moves * 1.5f), tr.localPosition.y);
                StartCoroutine(MoveToClosestPoint(true, false));
                break;
            case 2:
                tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y + (moves * 1.5f));
                StartCoroutine(MoveToClosestPoint(true, false));
                break;
            case 3:
                tr.localPosition = new Vector3(tr.localPosition.x + (moves * 1.5f), tr.localPosition.y);
                StartCoroutine(MoveToClosestPoint(true, false));
                break;
        }
    }
}
