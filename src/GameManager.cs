/*
 * Holds the state of one puzzle: a 6x6 occupancy grid that blocks write to, the list of placed
 * blocks, and a stack of moves. StartPlaying resets the counter and history and has every block
 * mark its cells; bounds are computed only after that. Blocks report moves through
 * AddAndUpdateMoves and LevelWon, and UndoMove takes the last move and asks its block to reverse
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [Header("Managers")]
    public LevelManager LM;
    public GameFlowManager GFM;
    public UIManager UIM;
    public HintsManager HM;
    public int actualMoves;
    public int stars;
    public bool playing;
    public float gameFieldScale;

    [Header("State of level")]
    public bool[,] gameBlocks = new bool[6, 6]; //6x6 plansza (stan logiczny)
    public List<Blocks> createdBlocks = new List<Blocks>();
    public List<MovesHistory> movesHistory = new List<MovesHistory>();
    // Start is called before the first frame update
    void Start()
    {
        ResetStateOfLevel();
    }

    public void StartPlaying()
    {
        playing = true;
        movesHistory.Clear();
        actualMoves = 0;
        UIM.actMoves.text = actualMoves.ToString();
        // Two passes are needed: every block marks its cells before any block computes bounds,
        // which scans other blocks' cells.
        foreach (Blocks block in createdBlocks)
        {
            block.playing = true;
            block.MoveToClosest();
            block.Init();
        }
        foreach (Blocks block in createdBlocks)
        {
            block.InitBoundaries();
        }
    }

    public void LevelWon()
    {
        // With a three-star target of 10, 10 moves give 3 stars, 13 give 2 and 14 give 1.
        if (actualMoves <= LM.movesForThreeStars)
        {
            stars = 3;
        }
        else if (actualMoves <= LM.movesForThreeStars+3)
        {
            stars = 2;
        }
        else
        {
            stars = 1;
        }
        // Progress is saved before the win sound and animation.
        LM.SaveGameAndUnlocknextLevel();
        GFM.AM.PlayAudioClip(0);
        StartCoroutine(LevelWonCoroutine());
    }

    IEnumerator LevelWonCoroutine()
    {
        // The red block slides to local x = 20 before the win screen shows.
        yield return StartCoroutine(Tween.MoveToLocalPosition(LM.redBlock.transform, new Vector3(20, 4.5f), 0.5f));
        yield return StartCoroutine(UIM.ShowGameWon());
        yield return null;
    }

    public void AddAndUpdateMoves()
    {
        actualMoves++;
        UIM.actMoves.text = actualMoves.ToString();
    }

    public void UndoMove()
    {
        if (movesHistory.Count == 0)
            return;

        // The move is reversed and removed only if a block with its id exists; otherwise history
        // and counter stay unchanged.
        MovesHistory lastMove = movesHistory[movesHistory.Count - 1];

        foreach (Blocks blocks in createdBlocks)
        {
            if (blocks.gameId == lastMove.id)
            {
                blocks.MoveBack(lastMove.direction, lastMove.numberOfMoves);
                movesHistory.Remove(lastMove);
                actualMoves--;
                UIM.actMoves.text = actualMoves.ToString();
                break;
            }
        }
    }

    //Reset stanu logicznego klocków oraz listy klocków
    public void ResetStateOfLevel()
    {
        // Sets every cell to false; the block objects themselves are not touched.
        Array.Clear(gameBlocks, 0, gameBlocks.Length);
        createdBlocks.Clear();
    }

    public Blocks ReturnBlock(int id)
    {
        foreach(Blocks blocks in createdBlocks)
        {
            if(blocks.gameId == id)
                return blocks;
        }
        return null;
    }
}
