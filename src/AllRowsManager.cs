/*
 * Drives a level-select page made of rows of four level buttons. Start hides every row, and
 * Refresh then shows only as many rows as totalLevels fills in groups of four. Refresh gives each
 * shown row its first level number and the unlocked limit, and writes the star tally and a
 * localized difficulty label sized per language. SetLevels runs separately: it walks saved level
 * records in order and pushes each record's stars and lock flag into the matching button, four per
 * row. The rows array must hold at least totalLevels / 4 entries, and fields set before Refresh
 * decide what it shows.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AllRowsManager : MonoBehaviour
{
    /// <summary>
    /// Rows in display order; row i is given levels i*4+1 to i*4+4.
    /// </summary>
    public LevelRow[] rows;
    public GameFlowManager GFM;
    /// <summary>
    /// Shown by Refresh against a maximum of three stars per level.
    /// </summary>
    public int totalStars;
    /// <summary>
    /// Integer division by 4 gives the number of visible rows, so a remainder of 1 to 3 levels gets
    /// no row; 10 levels shows 2 rows.
    /// </summary>
    public int totalLevels;
    public int lastUnlockedLevel;
    public int levelDifficulty; //0 - begginer; 1 - intermediate
    public TextMeshPro textStars;
    public TextMeshPro textDifficulty;
    // Start is called before the first frame update
    public void Start()
    {
        // Init runs before Refresh so rows beyond totalLevels / 4 stay hidden while the rest are
        // switched back on.
        Init();
        Refresh();
    }

    public void Init()
    {
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].gameObject.SetActive(false);
        }
    }

    public void Refresh()
    {
        // With 12 levels, rows 0 to 2 are shown and start at levels 1, 5 and 9.
        for (int i = 0; i < totalLevels / 4; i++)
        {
            rows[i].gameObject.SetActive(true);
            rows[i].startingIndex = i * 4 + 1;
            // Both values are assigned before the row's own Refresh, so that call reads them.
            rows[i].lastUnlockedLevel = lastUnlockedLevel;
            rows[i].Refresh();
        }
        // The maximum is three stars per level: 10 stars over 12 levels shows "10 / 36".
        textStars.text = totalStars.ToString() + " / " + (totalLevels * 3).ToString();
        // The font size and the label both depend on languageID and levelDifficulty.
        SetSizesOfText();
        // Difficulty 0 to 3 picks a label from GFM.LcM; any other value leaves the previous text
        // in place.
        switch (levelDifficulty)
        {
            case 0:
                textDifficulty.text = GFM.LcM.begginer;
                break;
            case 1:
                textDifficulty.text = GFM.LcM.intermediate;
                break;
            case 2:
                textDifficulty.text = GFM.LcM.advanced;
                break;
            case 3:
                textDifficulty.text = GFM.LcM.expert;
                break;
        }
    }

    //Ustawienie rozmiarów tekstu na levels page dla wszystkich zmiennych i języków, żeby się mieścił na napisie
    void SetSizesOfText()
    {
        // Sizes are looked up by language, then by difficulty. Most pairs use 4.5; only language 2
        // with difficulty 2 (3.7), language 4 with 1 (4) and language 6 with 1 (4.2) shrink. A
        // language outside 1 to 6, or a difficulty outside 0 to 3, keeps the current font size.
        switch (GFM.LcM.languageID)
        {
            case 1:
                if (levelDifficulty == 0)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 1)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 2)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 3)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                break;
            case 2:
                if (levelDifficulty == 0)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 1)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 2)
                {
                    textDifficulty.fontSize = 3.7f;
                }
                else if (levelDifficulty == 3)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                break;
            case 3:
                if (levelDifficulty == 0)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 1)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 2)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 3)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                break;
            case 4:
                if (levelDifficulty == 0)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 1)
                {
                    textDifficulty.fontSize = 4f;
                }
                else if (levelDifficulty == 2)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 3)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                break;
            case 5:
                if (levelDifficulty == 0)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 1)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 2)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 3)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                break;
            case 6:
                if (levelDifficulty == 0)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 1)
                {
                    textDifficulty.fontSize = 4.2f;
                }
                else if (levelDifficulty == 2)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                else if (levelDifficulty == 3)
                {
                    textDifficulty.fontSize = 4.5f;
                }
                break;
        }
    }

    public void SetLevels(List<OneSaveLevel> savedLevels)
    {
        // rowNumber steps up at j = 4, 8, 12 and so on, and j - 4 * rowNumber is the button slot 0
        // to 3. For example, j = 9 gives row 2, slot 1.
        int rowNumber = 0;

        for (int j = 0; j < savedLevels.Count; j++)
        {
            bool locked;
            if (j > 0 && j % 4 == 0)
            {
                rowNumber++;
            }
            // The saved lock flag is an int; only 1 means locked, and every other value means
            // unlocked.
            if (savedLevels[j].locked == 1)
            {
                locked = true;
            }
            else
            {
                locked = false;
            }

            // Stars above 3 are clamped in the saved record itself, so the caller's list changes
            // too.
            if (savedLevels[j].stars > 3)
            {
                savedLevels[j].stars = 3;
            }
            // The list must not run past four buttons per row in rows. Parameters are set before
            // RefreshButton so the button redraws with the new stars and lock state.
            rows[rowNumber].fourButtons[j - 4 * rowNumber].SetParameters(savedLevels[j].stars, 1, locked);
            rows[rowNumber].fourButtons[j - 4 * rowNumber].RefreshButton();
        }
    }
}
