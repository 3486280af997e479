/*
 * Turns single-finger touches into block drags. When a touch begins over an object tagged block or
 * redBlock, the block's Clicked decides whether it can be grabbed. While dragging, each frame
 * moves the block along its axis within the bounds Clicked computed. When the touch ends or
 * disappears, the block is released and snapped, with history recorded. Drag state lives in
 * fields, so one block moves at a time.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
    public GameManager GM;

    Touch t;
    Vector2 actualTouchPosition;
    Vector2 localTouchPosition;
    private float offset;
    GameObject draggedBlock;
    Transform blockTransform;
    Blocks blockScript;
    bool dragging;
    Ray ray;
    RaycastHit hit;
    string blockTag = "block";
    string redBlockTag = "redBlock";

    // Update is called once per frame
    void Update()
    {
        // Runs with exactly one finger, or with none while dragging so the drag can be closed;
        // with two or more fingers, nothing updates.
        if (Input.touchCount == 1 || (dragging == true && Input.touchCount == 0))
        {
            // With every finger gone unseen, the last touch is read as cancelled.
            if (Input.touchCount == 1)
                t = Input.GetTouch(0);
            else
                t.phase = TouchPhase.Canceled;
            if (t.phase == TouchPhase.Began)
            {
                ray = Camera.main.ScreenPointToRay(t.position);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null)
                    {
                        // Only tagged blocks are picked, and the grab counts only if Clicked
                        // accepts it.
                        if (hit.collider.tag == blockTag || hit.collider.tag == redBlockTag)
                        {
                            draggedBlock = hit.collider.gameObject;
                            blockTransform = draggedBlock.transform;
                            blockScript = draggedBlock.GetComponent<Blocks>();
                            dragging = blockScript.Clicked();
                        }
                    }
                }
            }
            if (dragging == true)
            {
                // moving stays true throughout the drag, so the block rejects another grab.
                blockScript.moving = true;
                DragWithFinger();
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    dragging = false;
                    // moving is cleared first because TouchMoveToClosest does nothing while it is
                    // true.
                    if (blockScript != null)
                    {
                        blockScript.moving = false;
                        blockScript.TouchMoveToClosest();
                    }
                    draggedBlock = null;
                    blockTransform = null;
                    blockScript = null;
                    // Resetting the offset lets the next drag measure its own grip point.
                    offset = 0f;
                }       
            }
        }
    }

    void DragWithFinger()
    {
        if (blockScript.rotation == true)
        {
            actualTouchPosition = Camera.main.ScreenToWorldPoint(t.position);
            actualTouchPosition.y = blockTransform.position.y;
            // The grip offset from the first drag frame keeps the block from jumping under the
            // finger; a value of exactly 0 counts as unset.
            if(offset == 0f)
                offset = actualTouchPosition.x - blockTransform.position.x;
            actualTouchPosition.x -= offset;
            // The touch point is shifted by a fixed (3.7, 4.65) before it is compared with bounds
            // in grid steps of 1.5.
            localTouchPosition = (actualTouchPosition + new Vector2(3.7f, 4.65f));
            // Past either bound the block is pinned to the limit; the upper limit subtracts the
            // tail so the last cell stays on boundMax. For length 3 and boundMax 5, the anchor is
            // held at 4.5.
            if(localTouchPosition.x < blockScript.boundMin * 1.5f)
            {
                blockTransform.localPosition -= new Vector3(blockTransform.localPosition.x - (blockScript.boundMin * 1.5f), 0);
            }
            else if(localTouchPosition.x > (blockScript.boundMax * 1.5f) - 1.5f * (blockScript.length - 1))
            {
                blockTransform.localPosition -= new Vector3(blockTransform.localPosition.x - (blockScript.boundMax * 1.5f) + 1.5f * (blockScript.length - 1), 0);
            }
            else
            {
                // Inside the bounds, the block follows the finger in world space at z = -1.
                blockTransform.position = new Vector3(actualTouchPosition.x, actualTouchPosition.y, -1);
            }
        }
        else
        {
            actualTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            actualTouchPosition.x = blockTransform.position.x;
            if(offset == 0f)
                offset = actualTouchPosition.y - blockTransform.position.y;
            actualTouchPosition.y -= offset;
            localTouchPosition = (actualTouchPosition + new Vector2(3.7f, 4.65f));
            // Vertical blocks hang down from the anchor, so the anchor is capped at boundMax and
            // held length - 1 cells above boundMin. For length 2 and boundMin 0, the anchor goes
            // no lower than 1.5.
            if(localTouchPosition.y > blockScript.boundMax * 1.5f)
            {
                blockTransform.localPosition -= new Vector3(0, blockTransform.localPosition.y - (blockScript.boundMax * 1.5f));
            }
            else if(localTouchPosition.y < (blockScript.boundMin * 1.5f) + 1.5f * (blockScript.length - 1))
            {
                blockTransform.localPosition -= new Vector3(0, blockTransform.localPosition.y - (blockScript.boundMin * 1.5f) - 1.5f * (blockScript.length - 1));
            }
            else
            {
                blockTransform.position = new Vector3(actualTouchPosition.x, actualTouchPosition.y, -1);
            }
        }
    }
}
