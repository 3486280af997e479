/*
 * Drives the game's screens and overlays by switching GameObjects on and off, writing TextMeshPro
 * labels and running tween coroutines. Init parks the win, pause and quit overlays at local x =
 * -11 and opens the main menu. The Load methods then choose which screen and background are
 * active, and level selection first waits on a GameFlowManager loader chosen by
 * LM.levelDifficulty. During play, SetIngameTexts, SetHintsCount and ToggleHint keep the labels
 * and the hint, undo and restart buttons in step. PauseGame, QuitGame and ShowGameWon slide
 * overlays from x = -11 to the centre, and their Hide coroutines slide them out to x = 11. Lock
 * state and star totals come from SaveManager, localized strings from GFM.LcM, and the music and
 * sound flags from GFM.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// All fields are Inspector references grouped by Header, and the methods use them without null
/// checks, so an unassigned slot throws when the matching screen or overlay is used.
/// </summary>
public class UIManager : MonoBehaviour
{
    [Header("Backgrounds")]
    public GameObject mainMenuBg;
    public GameObject levelSelectionBg;
    public GameObject gameBg;
    [Header("Screens")]
    public GameObject mainMenu;
    public GameObject difficultySelection;
    public GameObject levelSelection;
    public GameObject game;
    public GameObject options;
    public GameObject language;
    public GameObject instructions;
    [Header ("Music stuff")]
    public TextMeshPro[] musicTexts;
    public TextMeshPro[] soundTexts;
    [Header ("Difficulty selection buttons")]
    public GameObject intermediateUnlocked;
    public GameObject intermediateLocked;
    public GameObject advancedUnlocked;
    public GameObject advancedLocked;
    public GameObject expertUnlocked;
    public GameObject expertLocked;
    [Header ("Difficulty selection stars")]
    public TextMeshPro begginerStars;
    public TextMeshPro intermediateStars;
    public TextMeshPro advancedStars;
    public TextMeshPro expertStars;
    [Header ("Difficulty selection badges")]
    public GameObject begginerBadge;
    public GameObject intermediateBadge;
    public GameObject advancedBadge;
    public GameObject expertBadge;
    [Header ("Ingame UI")]
    public TextMeshPro levelID;
    public TextMeshPro levelDifficulty;
    public TextMeshPro targetMoves;
    public TextMeshPro bestMoves;
    public TextMeshPro actMoves;
    /// <summary>
    /// SetIngameTexts indexes entries 0 to 2 unconditionally, so this array needs at least three
    /// elements.
    /// </summary>
    public GameObject[] gameStars;
    public TextMeshPro hintsText;
    public GameObject hintBtn;
    public tk2dSprite hintBtnSprite;
    public GameObject undoBtn;
    public tk2dSprite undoBtnSprite;
    public GameObject restartBtn;
    public tk2dSprite restartBtnSprite;

    [Header ("Game won")]
    public GameObject gameWon;
    public GameObject gameWonBg;
    public GameObject gameWonPanel;
    /// <summary>
    /// inactiveStars, activeStars and particles are all indexed by the same star number in
    /// ShowGameWon and ShowOneStar, so entries at one index belong to the same star.
    /// </summary>
    public GameObject[] inactiveStars;
    public GameObject[] activeStars;
    public ParticleSystem[] particles;

    public TextMeshPro gameWon_txt;
    public TextMeshPro solvedIn_txt;
    public TextMeshPro target_txt;
    public TextMeshPro best_txt;
    /// <summary>
    /// Switched on at the start of ShowGameWon and off only after the last earned star has been
    /// revealed.
    /// </summary>
    public GameObject buttonsBlocker;

    [Header ("Pause")]
    public GameObject gamePause;
    public GameObject gamePauseBg;
    public GameObject gamePausePanel;
    public GameObject gamePauseButtons;
    public GameObject gamePauseInstructionsText;
    /// <summary>
    /// True while the pause overlay shows the instructions text instead of its buttons; PauseGame
    /// and the instructions coroutine reset it.
    /// </summary>
    public bool visibleInstructions;
    /// <summary>
    /// Set only after the instructions slide-in finishes and cleared at the very start of the
    /// slide-out, so it is false during both transitions.
    /// </summary>
    public bool canGoBackFromInstructions;
    [Header("Quit")]
    public GameObject gameQuit;
    public GameObject gameQuitBg;
    public GameObject gameQuitPanel;
    [Header ("Managers")]
    public LevelManager LM;
    public GameFlowManager GFM;
    public GameManager GM;
    #region Init..
    /// <summary>
    /// Parks the three overlays at local x = -11 and leaves them active, which is the position the
    /// Show coroutines tween from. It must run before any overlay is shown, and it ends by opening
    /// the main menu.
    /// </summary>
    public void Init()
    {
        gameWon.transform.localPosition = new Vector3(-11f,0f);
        gameWon.SetActive(true);
        gamePause.transform.localPosition = new Vector3(-11f,0f);
        gamePause.SetActive(true);
        gameQuit.transform.localPosition = new Vector3(-11f,0f);
        gameQuit.SetActive(true);
        LoadMainMenuScreen();
    }
    #endregion
    #region Load game screens..
    /// <summary>
    /// Each Load method activates one screen with its background and switches every other listed
    /// screen and background off. Main menu and instructions use mainMenuBg; options, language,
    /// difficulty and level selection use levelSelectionBg; the game uses gameBg. Overlays are not
    /// touched.
    /// </summary>
    public void LoadMainMenuScreen()
    {
        mainMenuBg.SetActive(true);
        mainMenu.SetActive(true);
        levelSelectionBg.SetActive(false);
        gameBg.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive (false);
        // Leaving gameplay clears the hint flag, which SetHintsCount checks before re-enabling
        // undo and restart.
        GM.HM.enabledHint = false;
    }
    public void LoadOptionsMenuScreen()
    {
        levelSelectionBg.SetActive(true);
        options.SetActive(true);
        mainMenuBg.SetActive(false);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
    }
    public void LoadLanguageSelectionScreen()
    {
        levelSelectionBg.SetActive(true);
        language.SetActive(true);
        mainMenuBg.SetActive(false);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
    }
    public void LoadInstructionsScreen()
    {
        // Unlike the other menu screens, instructions sit on the main menu background.
        instructions.SetActive(true);
        mainMenuBg.SetActive(true);
        levelSelectionBg.SetActive(false);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        GM.HM.enabledHint = false;
    }
    public void LoadDifficultySelectionScreen()
    {
        // Lock states and star labels are rebuilt from the save each time, before the screen is
        // shown.
        SetDifficultySelectionStuff();
        levelSelectionBg.SetActive(true);
        difficultySelection.SetActive(true);
        mainMenuBg.SetActive(false);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);    
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
    }
    /// <summary>
    /// Waits for the GameFlowManager loader that matches LM.levelDifficulty, where 0 is beginner
    /// and 3 is expert, before switching screens. Any other value loads nothing but still shows
    /// level selection. Because it is an iterator, calling it without StartCoroutine runs none of
    /// it.
    /// </summary>
    public IEnumerator LoadLevelSelectionScreen()
    {
        switch(LM.levelDifficulty)
        {
            case 0:
                yield return StartCoroutine(GFM.LoadBeginnerLevels());
            break;
            case 1:
                yield return StartCoroutine(GFM.LoadIntermediateLevels());
            break;
            case 2:
                yield return StartCoroutine(GFM.LoadAdvancedLevels());
            break;
            case 3:
                yield return StartCoroutine(GFM.LoadExpertLevels());
            break;
        }
        yield return StartCoroutine(LoadLevelSelectionScreenCoroutine());
        // The hint flag is cleared only after both the loader and the screen switch have
        // completed.
        GM.HM.enabledHint = false;
    }
    public IEnumerator LoadLevelSelectionScreenCoroutine()
    {
        levelSelectionBg.SetActive(true);
        levelSelection.SetActive(true);
        mainMenuBg.SetActive(false);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        game.SetActive(false);    
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        // The one yield makes this an iterator: the switch runs as soon as it is started, and an
        // awaiting caller resumes a frame later.
        yield return null;
    }

    /// <summary>
    /// Unlike the other Load methods, this one leaves GM.HM.enabledHint untouched.
    /// </summary>
    public void LoadGameScreen()
    {
        gameBg.SetActive(true);
        game.SetActive(true);
        mainMenuBg.SetActive(false);
        levelSelectionBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive (false);
    }
    #endregion

    #region Difficulty Selection...
    /// <summary>
    /// Picks one of four cases. The first of lastUnlockedIntermediate, lastUnlockedAdvanced and
    /// lastUnlockedExpert that is 0 marks that tier and every tier above it as locked, so later
    /// fields are not read once an earlier one is 0. Each unlocked tier gets a label of collected
    /// stars over Count*3 and shows its badge when the two are equal. Labels and badges of locked
    /// tiers keep whatever they held before.
    /// </summary>
    void SetDifficultySelectionStuff()
    {
        Save save = SaveManager.ReturnSaveFile();
        if (save.lastUnlockedIntermediate == 0)
        {
            intermediateLocked.SetActive(true);
            advancedLocked.SetActive(true);
            expertLocked.SetActive(true);

            intermediateUnlocked.SetActive(false);
            advancedUnlocked.SetActive(false);
            expertUnlocked.SetActive(false);

            int beginnerStarsSum = save.totalBeginnerStars;
            // Three stars per level. With 20 beginner levels the maximum is 60: a save total of 60
            // shows "60/60" with the badge, while 59 shows "59/60" without it.
            int begginerMaxStarsSum = LevelFileManager.begginerLevels.Count*3;

            begginerStars.text = beginnerStarsSum.ToString()+"/"+begginerMaxStarsSum.ToString();
            if (beginnerStarsSum == begginerMaxStarsSum)
            {
                begginerBadge.SetActive(true);
            }
            else
            {
                begginerBadge.SetActive(false);
            }
        }
        else if (save.lastUnlockedAdvanced == 0)
        {
            // Intermediate is unlocked here, while advanced and expert stay locked.
            intermediateLocked.SetActive(false);
            advancedLocked.SetActive(true);
            expertLocked.SetActive(true);

            intermediateUnlocked.SetActive(true);
            advancedUnlocked.SetActive(false);
            expertUnlocked.SetActive(false);

            int beginnerStarsSum = save.totalBeginnerStars;
            int begginerMaxStarsSum = LevelFileManager.begginerLevels.Count*3;

            begginerStars.text = beginnerStarsSum.ToString()+"/"+begginerMaxStarsSum.ToString();
            if (beginnerStarsSum == begginerMaxStarsSum)
            {
                begginerBadge.SetActive(true);
            }
            else
            {
                begginerBadge.SetActive(false);
            }

            int intermediateStarsSum = save.totalIntermediateStars;
            int intermediateMaxStarsSum = LevelFileManager.intermedLevels.Count*3;

            intermediateStars.text = intermediateStarsSum.ToString()+"/"+intermediateMaxStarsSum.ToString();
            if (intermediateStarsSum == intermediateMaxStarsSum)
            {
                intermediateBadge.SetActive(true);
            }
            else
            {
                intermediateBadge.SetActive(false);
            }
        }
        else if (save.lastUnlockedExpert == 0)
        {
            // Intermediate and advanced are unlocked here, while expert stays locked.
            intermediateLocked.SetActive(false);
            advancedLocked.SetActive(false);
            expertLocked.SetActive(true);

            intermediateUnlocked.SetActive(true);
            advancedUnlocked.SetActive(true);
            expertUnlocked.SetActive(false);

            int beginnerStarsSum = save.totalBeginnerStars;
            int begginerMaxStarsSum = LevelFileManager.begginerLevels.Count*3;

            begginerStars.text = beginnerStarsSum.ToString()+"/"+begginerMaxStarsSum.ToString();
            if (beginnerStarsSum == begginerMaxStarsSum)
            {
                begginerBadge.SetActive(true);
            }
            else
            {
                begginerBadge.SetActive(false);
            }

            int intermediateStarsSum = save.totalIntermediateStars;
            int intermediateMaxStarsSum = LevelFileManager.intermedLevels.Count*3;

            intermediateStars.text = intermediateStarsSum.ToString()+"/"+intermediateMaxStarsSum.ToString();
            if (intermediateStarsSum == intermediateMaxStarsSum)
            {
                intermediateBadge.SetActive(true);
            }
            else
            {
                intermediateBadge.SetActive(false);
            }

            int advancedStarsSum = save.totalAdvancedStars;
            int advancedMaxStarsSum = LevelFileManager.advancedLevels.Count*3;

            advancedStars.text = advancedStarsSum.ToString()+"/"+advancedMaxStarsSum.ToString();
            if (advancedStarsSum == advancedMaxStarsSum)
            {
                advancedBadge.SetActive(true);
            }
            else
            {
                advancedBadge.SetActive(false);
            }
        }
        else
        {
            // Every tier is unlocked, so all four labels and badges are refreshed.
            intermediateLocked.SetActive(false);
            advancedLocked.SetActive(false);
            expertLocked.SetActive(false);

            intermediateUnlocked.SetActive(true);
            advancedUnlocked.SetActive(true);
            expertUnlocked.SetActive(true);

            int beginnerStarsSum = save.totalBeginnerStars;
            int begginerMaxStarsSum = LevelFileManager.begginerLevels.Count*3;

            begginerStars.text = beginnerStarsSum.ToString()+"/"+begginerMaxStarsSum.ToString();
            if (beginnerStarsSum == begginerMaxStarsSum)
            {
                begginerBadge.SetActive(true);
            }
            else
            {
                begginerBadge.SetActive(false);
            }

            int intermediateStarsSum = save.totalIntermediateStars;
            int intermediateMaxStarsSum = LevelFileManager.intermedLevels.Count*3;

            intermediateStars.text = intermediateStarsSum.ToString()+"/"+intermediateMaxStarsSum.ToString();
            if (intermediateStarsSum == intermediateMaxStarsSum)
            {
                intermediateBadge.SetActive(true);
            }
            else
            {
                intermediateBadge.SetActive(false);
            }

            int advancedStarsSum = save.totalAdvancedStars;
            int advancedMaxStarsSum = LevelFileManager.advancedLevels.Count*3;

            advancedStars.text = advancedStarsSum.ToString()+"/"+advancedMaxStarsSum.ToString();
            if (advancedStarsSum == advancedMaxStarsSum)
            {
                advancedBadge.SetActive(true);
            }
            else
            {
                advancedBadge.SetActive(false);
            }

            int expertStarsSum = save.totalExpertStars;
            int expertMaxStarsSum = LevelFileManager.expertLevels.Count*3;

            expertStars.text = expertStarsSum.ToString()+"/"+expertMaxStarsSum.ToString();

            if (expertStarsSum == expertMaxStarsSum)
            {
                expertBadge.SetActive(true);
            }
            else
            {
                expertBadge.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Turns off the three in-game stars first and then turns on the first stars entries, so a
    /// level shown after one with more stars keeps none of the extra ones. A stars value above
    /// gameStars.Length throws an index exception. The font size is set before the text, and a
    /// lvlDiff outside 0 to 3 leaves the previous difficulty string in place.
    /// </summary>
    public void SetIngameTexts (int lvlID, int lvlDiff, int targetMoves, int bestMoves, int stars)
    {
        for (int i = 0; i < 3; i++)
        {
            gameStars[i].SetActive (false);
        }
        levelID.text = lvlID.ToString();
        SetSizesOfText(lvlDiff);
        switch (lvlDiff)
        {
            case 0:
                levelDifficulty.text = GFM.LcM.begginer;
                break;
            case 1:
                levelDifficulty.text = GFM.LcM.intermediate;
                break;
            case 2:
                levelDifficulty.text = GFM.LcM.advanced;
                break;
            case 3:
                levelDifficulty.text = GFM.LcM.expert;
                break;
        }
        // The this. prefix picks the fields, since the parameters share their names.
        this.targetMoves.text = targetMoves.ToString();
        this.bestMoves.text = bestMoves.ToString();

        for (int i = 0; i < stars; i++)
        {
            this.gameStars[i].SetActive (true);
        }
    }
    /// <summary>
    /// Looks up a fixed font size for each languageID from 1 to 6 and each lvlDiff from 0 to 3; for
    /// example, languageID 2 with lvlDiff 2 gives 2.2. Any other languageID or lvlDiff changes
    /// nothing, so the last size set stays.
    /// </summary>
    void SetSizesOfText (int lvlDiff)
    {
        switch (GFM.LcM.languageID)
        {
            case 1:
                if (lvlDiff == 0)
                levelDifficulty.fontSize = 4f;
                else if (lvlDiff == 1)
                levelDifficulty.fontSize = 2.7f;
                else if (lvlDiff == 2)
                levelDifficulty.fontSize = 3.8f;
                else if (lvlDiff == 3)
                levelDifficulty.fontSize = 4.5f;
            break;
            case 2:
                if (lvlDiff == 0)
                levelDifficulty.fontSize = 3.65f;
                else if (lvlDiff == 1)
                levelDifficulty.fontSize = 4.3f;
                else if (lvlDiff == 2)
                levelDifficulty.fontSize = 2.2f;
                else if (lvlDiff == 3)
                levelDifficulty.fontSize = 4.3f;
            break;
            case 3:
                if (lvlDiff == 0)
                levelDifficulty.fontSize = 3f;
                else if (lvlDiff == 1)
                levelDifficulty.fontSize = 3.2f;
                else if (lvlDiff == 2)
                levelDifficulty.fontSize = 3.8f;
                else if (lvlDiff == 3)
                levelDifficulty.fontSize = 4.3f;
            break;
            case 4:
                if (lvlDiff == 0)
                levelDifficulty.fontSize = 4f;
                else if (lvlDiff == 1)
                levelDifficulty.fontSize = 2.6f;
                else if (lvlDiff == 2)
                levelDifficulty.fontSize = 3.75f;
                else if (lvlDiff == 3)
                levelDifficulty.fontSize = 4.5f;
            break;
            case 5:
                if (lvlDiff == 0)
                levelDifficulty.fontSize = 3f;
                else if (lvlDiff == 1)
                levelDifficulty.fontSize = 3.2f;
                else if (lvlDiff == 2)
                levelDifficulty.fontSize = 3.9f;
                else if (lvlDiff == 3)
                levelDifficulty.fontSize = 4.5f;
            break;
            case 6:
                if (lvlDiff == 0)
                levelDifficulty.fontSize = 3f;
                else if (lvlDiff == 1)
                levelDifficulty.fontSize = 2.65f;
                else if (lvlDiff == 2)
                levelDifficulty.fontSize = 3.75f;
                else if (lvlDiff == 3)
                levelDifficulty.fontSize = 3f;
            break;
        }
    }

    /// <summary>
    /// Builds the label from the localized hint word followed by the count in brackets, so a count
    /// of 3 gives the hint word plus "(3)". A count of zero disables the hint button's collider and
    /// tints its sprite 0.4 grey; any other value, negatives included, enables it and resets the
    /// tint to white.
    /// </summary>
    public void SetHintsCount (int count)
    {
        hintsText.text = GFM.LcM.hint + "("+count.ToString()+")";
        if (count == 0)
        {
            hintBtn.GetComponent<BoxCollider>().enabled = false;
            hintBtnSprite.color = new Color(0.4f, 0.4f, 0.4f);
        }
        else
        {
            hintBtn.GetComponent<BoxCollider>().enabled = true;
            hintBtnSprite.color = Color.white;
        }
        // Undo and restart are re-enabled only while no hint is active; a call made during a hint
        // leaves them as ToggleHint set them.
        if (!GM.HM.enabledHint)
        {
            undoBtn.GetComponent<BoxCollider>().enabled = true;
            undoBtnSprite.color = Color.white;
            restartBtn.GetComponent<BoxCollider>().enabled = true;
            restartBtnSprite.color = Color.white;
        }
    }
    /// <summary>
    /// Func to disable/enable hint, undo and restart
    /// </summary>
    public void ToggleHint(bool enableDisable)
    {
        // false disables the colliders of all three buttons and tints them 0.4 grey, and true
        // restores the colliders and the white tint. It does not look at the hint count;
        // SetHintsCount is the method that ties the hint button to a count of zero.
        if (!enableDisable)
        {
            hintBtn.GetComponent<BoxCollider>().enabled = false;
            hintBtnSprite.color = new Color(0.4f, 0.4f, 0.4f);
            undoBtn.GetComponent<BoxCollider>().enabled = false;
            undoBtnSprite.color = new Color(0.4f, 0.4f, 0.4f);
            restartBtn.GetComponent<BoxCollider>().enabled = false;
            restartBtnSprite.color = new Color(0.4f, 0.4f, 0.4f);

        }
        else
        {
            hintBtn.GetComponent<BoxCollider>().enabled = true;
            hintBtnSprite.color = Color.white;
            undoBtn.GetComponent<BoxCollider>().enabled = true;
            undoBtnSprite.color = Color.white;
            restartBtn.GetComponent<BoxCollider>().enabled = true;
            restartBtnSprite.color = Color.white;
        }
    }
    /// <summary>
    /// On pause it first resets the overlay's inner layout, hiding the instructions text, parking
    /// it at x = -11 and centring the buttons, so the pause never opens on the instructions view.
    /// The slide-in starts in the same frame that timeScale drops to 0. On unpause, timeScale goes
    /// back to 1 before the slide-out starts.
    /// </summary>
    public void PauseGame (bool pauseUnpause)
    {
        if (pauseUnpause)
        {
            visibleInstructions = false;
            gamePauseInstructionsText.SetActive(false);
            gamePauseButtons.transform.localPosition = Vector3.zero;
            gamePauseInstructionsText.transform.localPosition = Vector3.left*11f;
            StartCoroutine(ShowPause());
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            StartCoroutine(HidePause());
        }
    }
    /// <summary>
    /// Wraps the coroutine so that callers can invoke it as a plain method.
    /// </summary>
    public void ShowInstructions(bool showHide)
    {
        StartCoroutine(ShowHideInstrCoroutine(showHide));
    }
    IEnumerator ShowHideInstrCoroutine(bool showHide)
    {
        if (showHide)
        {
            // Activated before the tween so the text is visible while it slides from x = -11 to
            // the centre.
            gamePauseInstructionsText.SetActive(true);
            visibleInstructions = true;
            // The text tween runs alongside and is not awaited; only the buttons' tween is. Both
            // take 0.5, so they end together.
            StartCoroutine(Tween.MoveToLocalPosition(gamePauseInstructionsText.transform, Vector3.zero, 0.5f));
            yield return StartCoroutine(Tween.MoveToLocalPosition(gamePauseButtons.transform, Vector3.right*11f, 0.5f));
            // The buttons leave to the right but are parked on the left, so the hide branch brings
            // them back in from x = -11.
            gamePauseButtons.transform.localPosition = Vector3.left*11f;
            canGoBackFromInstructions = true;
        }
        else
        {
            canGoBackFromInstructions = false;
            // Mirrors the show branch: the text leaves to x = 11 while the buttons come in from
            // -11 to the centre.
            StartCoroutine(Tween.MoveToLocalPosition(gamePauseInstructionsText.transform, Vector3.right*11f, 0.5f));
            yield return StartCoroutine(Tween.MoveToLocalPosition(gamePauseButtons.transform, Vector3.zero, 0.5f));
            // The text is parked back at -11 and deactivated only after the buttons have arrived,
            // ready for the next show.
            gamePauseInstructionsText.transform.localPosition = Vector3.left*11f;
            visibleInstructions = false;
            gamePauseInstructionsText.SetActive(false);
        }
    }
    /// <summary>
    /// Follows the same pattern as PauseGame for the quit overlay: timeScale is 0 while it is shown
    /// and goes back to 1 before the slide-out.
    /// </summary>
    public void QuitGame (bool showHide)
    {
        if (showHide)
        {
            StartCoroutine(ShowQuit());
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            StartCoroutine(HideQuit());
        }
    }
    public IEnumerator ShowQuit()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameQuit.transform, Vector3.zero, 0.5f));
    }
    /// <summary>
    /// Each Hide coroutine slides its overlay out to x = 11, then deactivates it, moves it back to
    /// -11 and reactivates it. The next Show therefore always enters from the left.
    /// </summary>
    public IEnumerator HideQuit()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameQuit.transform, new Vector3(11f,0f), 0.5f));
        gameQuit.SetActive(false);
        gameQuit.transform.localPosition = new Vector3(-11f,0f);
        gameQuit.SetActive(true);
    }
    public IEnumerator ShowPause()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gamePause.transform, Vector3.zero, 0.5f));
    }
    public IEnumerator HidePause ()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gamePause.transform, new Vector3(11f,0f), 0.5f));
        gamePause.SetActive(false);
        gamePause.transform.localPosition = new Vector3(-11f,0f);
        gamePause.SetActive(true);
    }
    /// <summary>
    /// Resets all three star pairs to the unearned look, fills in the move texts and waits for the
    /// panel to slide in. It then reveals GM.stars stars one at a time. Star i plays audio clip 7 +
    /// i, so stars 0, 1 and 2 use clips 7, 8 and 9, and each star is followed by a 0.25 second wait
    /// in scaled time.
    /// </summary>
    public IEnumerator ShowGameWon ()
    {
        buttonsBlocker.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            inactiveStars[i].SetActive(true);
            inactiveStars[i].transform.localScale = Vector3.one;
            activeStars[i].SetActive(false);
            activeStars[i].transform.localScale = Vector3.one;
        }
        // The text reads: the solvedIn word, the actual move count, then the inMoves word,
        // separated by spaces.
        solvedIn_txt.text = GFM.LcM.solvedIn + " " + GM.actualMoves.ToString() + " " + GFM.LcM.inMoves;
        target_txt.text = GFM.LcM.target + ": "+LM.movesForThreeStars.ToString();
        best_txt.text = GFM.LcM.best + ": "+LM.bestMoves.ToString();
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameWon.transform, Vector3.zero, 0.5f));
        for (int i = 0; i < GM.stars; i++)
        {
            yield return StartCoroutine(ShowOneStar(i));
            GFM.AM.PlayAudioClip(7+i);
            yield return new WaitForSeconds(0.25f);
        }
        buttonsBlocker.SetActive(false);

    }
    /// <summary>
    /// Starts the earned star at six times its size and fully transparent, starts its shrink to
    /// normal size over 0.25 without waiting, and waits only for the 0.07 fade to opaque. The
    /// inactive star at the same index then scales to zero. After 0.05 seconds the panel shake
    /// starts, with its first value growing by index (0.1, 0.2, 0.3), and the matching particle
    /// system plays.
    /// </summary>
    public IEnumerator ShowOneStar (int id)
    {
        activeStars[id].transform.localScale = Vector3.one*6f;
        activeStars[id].GetComponent<tk2dSprite>().color = new Color (1, 1, 1, 0);
        activeStars[id].SetActive(true);
        StartCoroutine(Tween.ScaleToLocalScale(activeStars[id].transform, Vector3.one, 0.25f));
        yield return StartCoroutine(Tween.ColorLerp(activeStars[id].GetComponent<tk2dSprite>(), 
        new Color (1, 1, 1, 0), new Color(1,1,1,1), 0.07f));
        StartCoroutine(Tween.ScaleToLocalScale(inactiveStars[id].transform, Vector3.zero, 0.1f));
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(Tween.SimpleShake(gameWonPanel.transform, 0.1f*(id+1), 0.15f));
        particles[id].Play();
        yield return null;
    }
    /// <summary>
    /// Uses the same slide-out and reset to x = -11 as HidePause and HideQuit.
    /// </summary>
    public IEnumerator HideGameWon ()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameWon.transform, new Vector3(11f,0f), 0.5f));
        gameWon.SetActive(false);
        gameWon.transform.localPosition = new Vector3(-11f,0f);
        gameWon.SetActive(true);

    }


    #region Music

    /// <summary>
    /// Flips GFM.music and writes the localized on or off text for the new state to both labels. It
    /// then tells GFM.AM to start or stop the music and, after either branch, saves through
    /// GFM.SaveOnlySound.
    /// </summary>
    public void MusicTrigger()
    {
        if (GFM.music)
        {
            musicTexts[0].text = GFM.LcM.off;
            musicTexts[1].text = GFM.LcM.off;
            GFM.music = false;
            GFM.AM.StartOrStopMusic(false);
        }
        else
        {
            musicTexts[0].text = GFM.LcM.on;
            musicTexts[1].text = GFM.LcM.on;
            GFM.music = true;
            GFM.AM.StartOrStopMusic(true);
        }
        GFM.SaveOnlySound();
    }
    /// <summary>
    /// Runs the same toggle, label and save sequence as MusicTrigger, for sound effects.
    /// </summary>
    public void SoundsTrigger()
    {
        if (GFM.sounds)
        {
            soundTexts[0].text = GFM.LcM.off;
            soundTexts[1].text = GFM.LcM.off;
            GFM.sounds = false;
            GFM.AM.StartOrStopSounds(false);
        }
        else
        {
            soundTexts[0].text = GFM.LcM.on;
            soundTexts[1].text = GFM.LcM.on;
            GFM.sounds = true;
            GFM.AM.StartOrStopSounds(true);
        }
        GFM.SaveOnlySound();
    }
    /// <summary>
    /// Writes both label pairs from the current GFM.music and GFM.sounds flags. It does not change
    /// the flags, start or stop audio, or save.
    /// </summary>
    public void ReloadSoundStates()
    {
        if (GFM.music)
        {
            musicTexts[0].text = GFM.LcM.on;
            musicTexts[1].text = GFM.LcM.on;
        }
        else
        {
            musicTexts[0].text = GFM.LcM.off;
            musicTexts[1].text = GFM.LcM.off;
        }
        if (GFM.sounds)
        {
            soundTexts[0].text = GFM.LcM.on;
            soundTexts[1].text = GFM.LcM.on;
        }
        else
        {
            soundTexts[0].text = GFM.LcM.off;
            soundTexts[1].text = GFM.LcM.off;
        }
    }
    #endregion
}
