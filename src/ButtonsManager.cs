/*
 * Turns UI button presses into calls on the audio, UI, level, hint and game managers assigned in
 * the Inspector. Nearly every handler plays the button sound and then passes the request on. The
 * exceptions check hint or instruction state first and may return without any sound. Handlers that
 * leave a level call LM.ResetGame and then GM.ResetStateOfLevel before showing the next screen.
 * Coroutines from UIM and HM are started on this component, so they stop if it is disabled.
 */
using UnityEngine;

//PROVIDES FUNCTIONALITIES TO BUTTONS

public class ButtonsManager : MonoBehaviour
{
    /// <summary>
    /// These strings are compared with the pressed button's GameObject tag in LoadLevelSelection.
    /// They must be const so they can serve as switch case labels.
    /// </summary>
    private const string begginer = "diff_0";
    private const string intermediate = "diff_1";
    private const string advanced = "diff_2";
    private const string expert = "diff_3";

    [Header("Managers")]
    public GameManager GM;
    public LevelManager LM;
    public UIManager UIM;
    public HintsManager HM;
    public AudioManager AM;

    public void PlayGame()
    {
        AM.PlayButtonSound();
        GM.GFM.LoadLastUnlockedLevel();
    }

    public void LoadMainMenu()
    {
        AM.PlayButtonSound();
        UIM.LoadMainMenuScreen();
    }

    public void LoadDifficultySelection()
    {
        AM.PlayButtonSound();
        UIM.LoadDifficultySelectionScreen();
    }

    public void LoadOptions()
    {
        AM.PlayButtonSound();
        UIM.LoadOptionsMenuScreen();
    }

    public void LoadLanguageSelection()
    {
        AM.PlayButtonSound();
        UIM.LoadLanguageSelectionScreen();
    }

    public void LoadInstructions()
    {
        AM.PlayButtonSound();
        UIM.LoadInstructionsScreen();
    }

    /// <summary>
    /// Each language handler passes a fixed number to ChangeLanguagetTo, one through six in the
    /// order shown, and then returns to the options screen.
    /// </summary>
    public void LoadEN()
    {
        AM.PlayButtonSound();
        GM.GFM.LcM.ChangeLanguagetTo(1);
        UIM.LoadOptionsMenuScreen();
    }

    public void LoadDE()
    {
        AM.PlayButtonSound();
        GM.GFM.LcM.ChangeLanguagetTo(2);
        UIM.LoadOptionsMenuScreen();
    }

    public void LoadES()
    {
        AM.PlayButtonSound();
        GM.GFM.LcM.ChangeLanguagetTo(3);
        UIM.LoadOptionsMenuScreen();
    }

    public void LoadFR()
    {
        AM.PlayButtonSound();
        GM.GFM.LcM.ChangeLanguagetTo(4);
        UIM.LoadOptionsMenuScreen();
    }

    public void LoadIT()
    {
        AM.PlayButtonSound();
        GM.GFM.LcM.ChangeLanguagetTo(5);
        UIM.LoadOptionsMenuScreen();
    }

    public void LoadBrPT()
    {
        AM.PlayButtonSound();
        GM.GFM.LcM.ChangeLanguagetTo(6);
        UIM.LoadOptionsMenuScreen();
    }

    /// <summary>
    /// Sets LM.levelDifficulty to 0–3 from the button's tag. A tag that matches none of the four
    /// constants leaves the previous difficulty in place, and the selection screen then opens with
    /// that value.
    /// </summary>
    public void LoadLevelSelection(tk2dUIItem button)
    {
        AM.PlayButtonSound();
        switch (button.gameObject.tag)
        {
            case begginer: LM.levelDifficulty = 0; break;
            case intermediate: LM.levelDifficulty = 1; break;
            case advanced: LM.levelDifficulty = 2; break;
            case expert: LM.levelDifficulty = 3; break;
        }
        StartCoroutine(UIM.LoadLevelSelectionScreen());
    }

    public void LoadLevelSelectionFromGame()
    {
        AM.PlayButtonSound();
        // The coroutine runs up to its first yield before ResetGame and ResetStateOfLevel execute.
        // Anything the screen load does before that yield still sees the old level state.
        StartCoroutine(UIM.LoadLevelSelectionScreen());
        LM.ResetGame();
        GM.ResetStateOfLevel();
    }

    public void LoadGameScreen()
    {
        AM.PlayButtonSound();
        UIM.LoadGameScreen();
    }

    public void StartHint()
    {
        AM.PlayButtonSound();
        StartCoroutine(HM.StartHint(LM.levelDifficulty, LM.levelID));
    }

    public void UndoMove()
    {
        AM.PlayButtonSound();
        // Undo is ignored while a hint is active, but the button sound still plays.
        if (!GM.HM.enabledHint) {
            GM.UndoMove();
        }    
    }

    public void GameToLevels()
    {
        AM.PlayButtonSound();
        StartCoroutine(UIM.HideGameWon());
        StartCoroutine(UIM.LoadLevelSelectionScreen());
        LM.ResetGame();
        GM.ResetStateOfLevel();
    }

    public void GameRestartLevel()
    {
        // This check comes before the sound, so a press during a hint is silent and changes
        // nothing.
        if (GM.GFM.HM.enabledHint){
            return;
        }

        AM.PlayButtonSound();
        LM.ResetGame();
        GM.ResetStateOfLevel();
        GM.GFM.ReloadLevel();
    }

    public void GameLoadPrevBtn()
    {
        AM.PlayButtonSound();
        GM.GFM.LoadPrevFromBtn();
    }

    public void GameLoadNextBtn()
    {
        AM.PlayButtonSound();
        GM.GFM.LoadNextFromBtn();
    }

    public void GameLoadNextLevel()
    {
        AM.PlayButtonSound();
        StartCoroutine(UIM.HideGameWon());
        // When loadNextMode is set, the player goes back to difficulty selection instead of the
        // next level, and the flag is cleared. On this path LoadDifficultySelection plays the
        // button sound a second time.
        if (LM.loadNextMode)
        {
            LM.ResetGame();
            GM.ResetStateOfLevel();
            LoadDifficultySelection();
            LM.loadNextMode = false;
        }
        else
        {
            LM.ResetGame();
            GM.ResetStateOfLevel();
            GM.GFM.LoadNextLevel();
        }
    }

    public void GameReloadLevel()
    {
        AM.PlayButtonSound();
        StartCoroutine(UIM.HideGameWon());
        LM.ResetGame();
        GM.ResetStateOfLevel();
        GM.GFM.ReloadLevel();
    }

    public void GamePause()
    {
        AM.PlayButtonSound();
        UIM.PauseGame(true);
    }

    public void PauseShowInstructions()
    {
        // The sound plays only when the instructions are actually opened, so presses while they
        // are already visible are silent.
        if (!UIM.visibleInstructions)
        {
            AM.PlayButtonSound();
            UIM.ShowInstructions(true);
        }
    }

    public void GameUnpause()
    {
        // The same back button does one of two things. It closes the instructions when they are
        // visible and canGoBackFromInstructions is true, or it unpauses the game. While the
        // instructions are visible and going back is blocked, the press does nothing.
        if (UIM.visibleInstructions)
        {
            if (UIM.canGoBackFromInstructions)
            {
                AM.PlayButtonSound();
                UIM.ShowInstructions(false);
            }
        }
        else
        {
            AM.PlayButtonSound();
            UIM.PauseGame(false);
        }
    }

    public void GameUnquit()
    {
        AM.PlayButtonSound();
        UIM.QuitGame(false);
    }

    public void GameQuitQuit()
    {
        AM.PlayButtonSound();
        GM.GFM.ExitApplication();
    }

    public void PauseToMenu()
    {
        AM.PlayButtonSound();
        UIM.PauseGame(false);
        LM.ResetGame();
        GM.ResetStateOfLevel();
        UIM.LoadMainMenuScreen();
    }

    public void PauseToInstructions()
    {
        AM.PlayButtonSound();
        UIM.PauseGame(false);
        LM.ResetGame();
        GM.ResetStateOfLevel();
        UIM.LoadInstructionsScreen();
    }

    public void MusicTrigger()
    {
        AM.PlayButtonSound();
        UIM.MusicTrigger();
    }

    public void SoundsTrigger()
    {
        AM.PlayButtonSound();
        UIM.SoundsTrigger();
    }
}
