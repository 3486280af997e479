using TMPro;
using UnityEngine;

/// <summary>
/// A level selection button: its number, up to three stars and a lock. Tapping an unlocked one
/// opens that level of the chosen difficulty.
/// </summary>
public class LevelButton : MonoBehaviour
{
    [Header("Managers")]
    public GameFlowManager GFM;
    [Header("Stuff")]
    public TextMeshPro levelText;
    public GameObject[] stars;
    public GameObject lockedIcon;

    public int levelNumber;
    public int starsCount;
    public bool locked;

    public void SetParameters(int stars, int buttonType, bool locked)
    {
        starsCount = stars;
        this.locked = locked;
    }

    public void RefreshButton()
    {
        levelText.text = levelNumber.ToString();
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starsCount);
        }
        lockedIcon.SetActive(locked);
    }

    // called by the button's tk2dUIItem
    public void OnClick()
    {
        if (locked)
            return;

        GFM.AM.PlayButtonSound();
        GFM.LoadLevelAndSwitchFromLevelSelection(levelNumber - 1);
    }
}
