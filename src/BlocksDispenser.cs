/*
 * A pool of prebuilt block objects handed out in list order. CreateBlock activates the next unused
 * entry, places it at grid cell (x, y) under the game parent and registers it with GameManager.
 * ResetBlock and ResetAllBlocks deactivate blocks and reparent them to the container. currID is
 * the index of the next block to hand out.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlocksDispenser : MonoBehaviour
{
    [Header("Managers")]
    public GameManager GM;
    [Header("Blocks n stuff")]
    public List<GameObject> blocks;
    public Transform containerParent;
    public Transform gameParent;
    private int currID;
    void Start()
    {
        foreach(GameObject obj in blocks)
        {
            obj.SetActive(false);
            obj.GetComponent<Blocks>().playing = false;
        }
        currID = 0;
    }

    public void CreateBlock(int x, int y, int gameID)
    {
        // Each call needs currID to be below blocks.Count.
        blocks[currID].SetActive(true);
        blocks[currID].transform.parent = gameParent;
        blocks[currID].transform.localPosition = new Vector2(x * 1.5f, y * 1.5f);
        blocks[currID].GetComponent<Blocks>().playing = false;
        blocks[currID].GetComponent<Blocks>().gameId = gameID;
        GM.createdBlocks.Add(blocks[currID].GetComponent<Blocks>());
        currID++;
    }

    public void ResetBlock(GameObject rBlock)
    {
        rBlock.SetActive(false);
        int index = 0;
        for(int i = 0; i < blocks.Count; i++)
        {
            if(blocks[i] == rBlock)
            {
                index = i;
                break;
            }
        }
        // The returned block moves to the end of the list, and the hand-out index steps back by
        // one but never below 0.
        blocks.Remove(blocks[index]);
        rBlock.transform.parent = containerParent;
        blocks.Add(rBlock);
        currID--;
        if(currID < 0)
        {
            currID = 0;
        }
    }

    public void ResetAllBlocks()
    {
        for(int i = 0; i < blocks.Count; i++)
        {
            blocks[i].SetActive(false);
            blocks[i].transform.parent = containerParent;
            currID = 0;
        }
    }
}
