/*
 * Guides the player through a stored solution one move at a time. StartHint spends a hint, reloads
 * the level, picks the hint for the difficulty and level, and runs WaitForMove for each step.
 * WaitForMove points at the target with a cursor and a selector outline sized to the block, then
 * waits until Blocks sets moveDone when the hinted block lands on newPosition. Blocks also read
 * enabledHint and hintBlockID to refuse other blocks and undo wrong moves. Clearing enabledHint
 * from outside ends the sequence after the current step.
 */
using System.Collections;
using UnityEngine;

public class HintsManager : MonoBehaviour
{
    [Header("Stuff")]
    public int numberOfHints;
    [Space]
    public GameManager GM;
    /// <summary>
    /// True while a hint sequence runs; blocks read it to limit which block can be dragged.
    /// </summary>
    public bool enabledHint;
    /// <summary>
    /// The local position the hinted block must reach to finish the current step.
    /// </summary>
    public Vector3 newPosition;
    public bool moveDone;
    [Header("Selectors")]
    public GameObject cursor;
    public GameObject selectorSmall;
    public GameObject selectorBig;

    MovesHistory move;
    Hints currentHint;
    Blocks block;
    Transform tr;
    /// <summary>
    /// Stays -1 until a hint runs; afterwards it keeps the id of the last hinted block.
    /// </summary>
    public int hintBlockID = -1;
    // Start is called before the first frame update
    void Start()
    {
        cursor.SetActive(false);
        selectorSmall.SetActive(false);
        selectorBig.SetActive(false);
    }

    void RemoveHintFromSaveAndUpdateUI()
    {
        Save saveFile = SaveManager.ReturnSaveFile();
        // The count drops by one and the save is written immediately.
        numberOfHints--;
        saveFile.numberOfHints = numberOfHints;
        SaveManager.SaveSaveFile(saveFile);
        GM.UIM.SetHintsCount(numberOfHints);
        GM.UIM.ToggleHint(false);
    }

    /// <summary>
    /// levelDifficulty picks the difficulty list, 0 to 3, and levelID indexes into it. The level is
    /// reloaded before the hint, so recorded moves start from the initial layout. The hint count is
    /// saved before any moves are shown.
    /// </summary>
    public IEnumerator StartHint(int levelDifficulty, int levelID)
    {
        // Nothing happens with no hints left or with a hint already running, so one request never
        // spends two hints.
        if (numberOfHints == 0 || enabledHint)
            yield break;

        GM.LM.ResetGame();
        GM.ResetStateOfLevel();
        GM.GFM.ReloadLevel();
        // Waits until the end of the frame after the reload before spending the hint and looking
        // up blocks.
        yield return new WaitForEndOfFrame();

        RemoveHintFromSaveAndUpdateUI();
        enabledHint = true;

        switch (levelDifficulty)
        {
            case 0:
                currentHint = LevelFileManager.begginerHints[levelID];
                break;
            case 1:
                currentHint = LevelFileManager.intermedHints[levelID];
                break;
            case 2:
                currentHint = LevelFileManager.advancedHints[levelID];
                break;
            case 3:
                currentHint = LevelFileManager.expertHints[levelID];
                break;
        }
        yield return null;
        // The loop also stops if enabledHint is cleared between steps.
        for (int i = 0; i < currentHint.moves.Count && enabledHint; i++)
        {
            if (!enabledHint)
                yield break;

            move = currentHint.moves[i];
            yield return StartCoroutine(WaitForMove(move));
        }
        enabledHint = false;
        yield return null;
    }

    IEnumerator WaitForMove(MovesHistory move)
    {
        int id = move.id;
        hintBlockID = id;
        int direction = move.direction;
        int moves = move.numberOfMoves;
        int x = 0;
        int y = 0;
        // These codes match Blocks history. Direction 3 with 2 moves puts newPosition 3 units left
        // of the block.
        switch (direction)
        {
            case 0:
                y = 1;
                break;
            case 1:
                x = 1;
                break;
            case 2:
                y = -1;
                break;
            case 3:
                x = -1;
                break;
        }
        block = GM.ReturnBlock(id);
        tr = block.gameObject.transform;
        cursor.transform.localPosition = tr.localPosition;
        cursor.SetActive(true);

        newPosition = tr.localPosition + new Vector3(x * moves * 1.5f, y * moves * 1.5f);
        yield return new WaitForEndOfFrame();
        // The cursor animation is created here, started a frame later, and stopped by reference
        // when the step ends.
        IEnumerator handMove = MoveCursorInDirection(x, y);
        yield return new WaitForEndOfFrame();
        StartCoroutine(handMove);
        // Two-cell blocks use the small selector and all others the big one; moves along y rotate
        // it by -90 degrees.
        if (block.length == 2)
        {
            selectorSmall.transform.localPosition = newPosition;
            if (direction == 0 || direction == 2)
            {
                selectorSmall.transform.eulerAngles = new Vector3(0, 0, -90);
            }
            else
            {
                selectorSmall.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            selectorSmall.SetActive(true);
        }
        else
        {
            selectorBig.transform.localPosition = newPosition;
            if(direction == 0 || direction == 2)
            {
                selectorBig.transform.eulerAngles = new Vector3(0, 0, -90);
            }
            else
            {
                selectorBig.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            selectorBig.SetActive(true);
        }

        // Polls each frame until the move is made or the hint is cancelled.
        while (!moveDone && enabledHint)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        StopCoroutine(handMove);
        cursor.SetActive(false);
        selectorSmall.SetActive(false);
        selectorBig.SetActive(false);
        // Reset so the next step waits for its own move.
        moveDone = false;
        yield return null;
    }

    IEnumerator MoveCursorInDirection(int x, int y)
    {
        Vector3 cursorOldPos = tr.localPosition;
        Vector3 cursorNewPos = newPosition;
        // While the cursor is active, it eases toward the target for one unscaled second, then
        // jumps back to the start and repeats.
        while(cursor.activeInHierarchy)
        {
            float elapsedTime = 0f;
            while (elapsedTime < 1f)
            {
                cursor.transform.localPosition = Vector3.Lerp(cursor.transform.localPosition, cursorNewPos, (elapsedTime) / 1f);
                elapsedTime += Time.unscaledDeltaTime;
                yield return new WaitForEndOfFrame();
            }
            cursor.transform.localPosition = cursorOldPos;
            yield return null;
        } 
    }
}
