/*
 * Scrolls the level list so a given level is in view, working in groups of four. For example,
 * levelID 20 gives index ceil(8/4) = 2, and length 60 gives percent 2/15.
 */
using UnityEngine;

public class LevelScrollScript : MonoBehaviour {

	public tk2dUIScrollableArea scrollArea;
	public float percent;

	public void SetAreaToLatestUnlockedLevel(int levelID, int length){

		int index=0;
		if (levelID + 1 >= 40) {
			index = Mathf.CeilToInt (((float)levelID) / 4);
		} else {
			index=Mathf.CeilToInt(((float)levelID-12) / 4);
		}

		if (index < 0) {
			index = 0;
		}

		percent = ((float)index) / (length / 4);
		scrollArea.SetScrollPercentWithoutEvent (percent);
		scrollArea.ContentLength = (((length/4)+1) )* 2.4f;

	}


}
