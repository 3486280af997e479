using UnityEngine;

/// <summary>
/// One row of the level selection: four level buttons numbered from startingIndex; the ones past
/// lastUnlockedLevel show locked.
/// </summary>
public class LevelRow : MonoBehaviour
{
    public LevelButton[] fourButtons;
    public int startingIndex;
    public int lastUnlockedLevel;

    public void Refresh()
    {
        for (int i = 0; i < fourButtons.Length; i++)
        {
            fourButtons[i].levelNumber = startingIndex + i;
            if (fourButtons[i].levelNumber > lastUnlockedLevel)
            {
                fourButtons[i].locked = true;
            }
            fourButtons[i].RefreshButton();
        }
    }
}
