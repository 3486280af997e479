using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs startup in order (screen check, sound and language prefs, level files, save file) and then
/// routes menu buttons, level stepping and the phone's back key to the other managers.
/// </summary>
public class GameFlowManager : MonoBehaviour 
{   
    [Header ("Managers")]
    public GameManager  GM;
    public LevelManager LM;
    public LevelFileManager LFM;
    public UIManager    UIM;
    public AllRowsManager ARM;
    public LevelScrollScript LSS;
    public HintsManager HM;
    public ResolutionManager RM;
    public AudioManager AM;
    public LocalizationManager LcM;

    [Header ("Stuff")]
    public GameObject GameField;
    public GameObject splashScreen;

    public bool gameStarted;

    /// <summary>
    /// PlayerPrefs "firstRun" keeps the last version that ran setup; raising this number makes
    /// CheckFirstRun return true once more on existing installs.
    /// </summary>
    public int gameVersion = 5;     // first-run setup runs again after updating the game

    // with what states should game be started with
    public bool allSounds = true;
    public bool music = true;
    public bool sounds = true;

    /// <summary>
    /// PlayerPrefs keys. Music and sounds are stored as 1 for on and 0 for off, and language holds
    /// a languageID from 1 to 6.
    /// </summary>
    private string musicKey = "music";
    private string soundsKey = "sounds"; 
    private string languageKey = "language";
    private string firstRunKey = "firstRun";

    #region GameFlow

    void Start () 
    {   
        // for android, so that it is running 60fps
        Application.targetFrameRate = 60;

        // The splash must be active before both coroutines start, because
        // SplashHideAfterGameLoading fades this object's sprite.
        splashScreen.SetActive(true);
        gameStarted = false;

        // start needed routines
        StartCoroutine(Initialization());
        // Runs at the same time as Initialization and waits on gameStarted, so the fade only
        // begins once loading has finished.
        StartCoroutine(SplashHideAfterGameLoading());
    }

    // need to load stuff or find positions, where game field is located
    IEnumerator Initialization()
    {
        // check if game has run first time
        var firstRun = CheckFirstRun();

        // init ui assets
        UIM.Init();
        // LcM.Init must run before FirstStart or ChangeLanguagetTo, since both use the
        // LanguageManager instance it stores.
        LcM.Init();

        // need to turn it on, because of using camera stuff..
        GameField.SetActive(true);

        // check resolution
        yield return StartCoroutine(RM.CheckResolution());

        // load sound states
        CheckIfSoundExists();

        // save scale of game field
        GM.gameFieldScale = RM.gameArea.transform.localScale.x;

        // load and set up language
        if (CheckIfLanguageExists() == false)
        {
            // There was no saved language, so one is picked from the system language.
            // CheckIfLanguageExists has already stored 1 as a fallback.
            LcM.FirstStart();
        }
        else
        {
            // Reapplies the saved languageID. ChangeLanguagetTo also writes the same id back to
            // PlayerPrefs.
            LoadLanguage();
        }

        // file manager jobs
        if (firstRun == true)
        {
            // if game runs first time, need to distribute levels first 
            yield return StartCoroutine(LFM.FirstStart());
        }
        else
        {
            // else only load files
            yield return StartCoroutine(LFM.Init());
        }

        yield return new WaitForEndOfFrame();       // allow Awake() code flushing before next one

        // the save manager jobs
        yield return StartCoroutine(SaveManager.CreateSaveFile());      
        // firstRun is passed on so the save loader can treat a new version the same as a fresh
        // install.
        yield return StartCoroutine(SaveManager.LoadSaveFile(firstRun));

        // last, after the save manager has loaded its data
        LoadSoundStates();

        // delay at start so that all variables are set
        yield return StartCoroutine(AM.InitializeSoundsAndMusic());

        // turn it off again, so that it doesn't use too much camera calcs
        GameField.SetActive(false);

        // game loaded, init variables
        gameStarted = true;
        
        // realtimeSinceStartup counts from app launch, so this includes the engine's own startup
        // time, not just this coroutine.
        Debug.Log("Game fully loaded, time from start: " + Time.realtimeSinceStartup);
        
        yield return null;
    }

    // only if game version changes
    private bool CheckFirstRun()
    {
        // CheckFirstRun writes the new version right away, so it returns true only once per
        // version bump, even if loading fails later.
        if (PlayerPrefs.HasKey(firstRunKey) == false)
        {
            PlayerPrefs.SetInt(firstRunKey, gameVersion);
            return true;
        }
        else
        {
            // The check is strictly "less than". A stored version higher than gameVersion, for
            // example after a downgrade, does not rerun setup.
            if (PlayerPrefs.GetInt(firstRunKey) < gameVersion)
            {
                PlayerPrefs.SetInt(firstRunKey, gameVersion);
                return true;
            }
        }
        return false;
    }

    #endregion

    #region SoundAndLanguageStuff

    // sound
    private void CheckIfSoundExists()
    {
        // Sets default values so LoadSoundStates never reads a missing key. GetInt returns 0 for a
        // missing key, which would mean off.
        if (PlayerPrefs.HasKey(musicKey) == false)
        {
            PlayerPrefs.SetInt(musicKey, 1);
        }

        if (PlayerPrefs.HasKey(soundsKey) == false)
        {
            PlayerPrefs.SetInt(soundsKey, 1);
        }
    }
    /// <summary>
    /// Must run after the save load and before AM.InitializeSoundsAndMusic, so audio starts with
    /// the stored flags. Any value other than 1 counts as off.
    /// </summary>
    private void LoadSoundStates()
    {
        if (PlayerPrefs.GetInt(musicKey) == 1)
        {
            music = true;
        }
        else
        {
            music = false;
        }

        if (PlayerPrefs.GetInt(soundsKey) == 1)
        {
            sounds = true;
        }
        else
        {
            sounds = false;
        }

        UIM.ReloadSoundStates();
    }

    /// <summary>
    /// PlayerPrefs.Save is called here to write to disk at once, so a toggle survives the app being
    /// killed.
    /// </summary>
    public void SaveOnlySound()
    {
        if (music == true)
        {
            PlayerPrefs.SetInt(musicKey, 1);
        }
        else
        {
            PlayerPrefs.SetInt(musicKey, 0);
        }

        if (sounds == true)
        {
            PlayerPrefs.SetInt(soundsKey, 1);
        }
        else
        {
            PlayerPrefs.SetInt(soundsKey, 0);
        }

        PlayerPrefs.Save();
    }

    // language
    private void LoadLanguage()
    {
        // An id outside 1 to 6 switches no language, but it is still stored and still used for
        // text sizing.
        LcM.ChangeLanguagetTo(PlayerPrefs.GetInt(languageKey));
    }

    /// <summary>
    /// This only sets the value; no PlayerPrefs.Save call follows, so persisting relies on a later
    /// save or a normal app exit.
    /// </summary>
    public void SaveOnlyLanguage(int language)
    {
        PlayerPrefs.SetInt(languageKey, language);
    }

    private bool CheckIfLanguageExists()
    {
        if (PlayerPrefs.HasKey(languageKey) == false)
        {
            // Stored before FirstStart runs. If the system language is not matched, 1 (English)
            // stays as the saved choice.
            PlayerPrefs.SetInt(languageKey, 1);     // english is by default
            return false;
        }
        return true;
    }

    #endregion

    #region LevelSelection

    /// <summary>
    /// The four Load*Levels methods differ only in difficulty index (0 to 3) and in which save
    /// fields they read.
    /// </summary>
    public IEnumerator LoadBeginnerLevels()
    {
        var count = LevelFileManager.begginerLevels.Count;    // how many levels are in total

        Save tempSave =  SaveManager.ReturnSaveFile();

        // because in case of calculations take too much time
        yield return null;   

        ARM.levelDifficulty = 0;
        ARM.totalLevels = count;
        ARM.totalStars = tempSave.totalBeginnerStars;
        // Counted from 1. LoadLastUnlockedLevel subtracts 1 to turn it into a levelID.
        ARM.lastUnlockedLevel = tempSave.lastUnlockedBeginner;  // from which level we start
        ARM.SetLevels(tempSave.begginerLevelsSave);

        // Levels, totals and lastUnlockedLevel must be set before Init and Refresh, which draw the
        // rows from them.
        ARM.Init();
        ARM.Refresh();

        HM.numberOfHints = tempSave.numberOfHints;

        LSS.SetAreaToLatestUnlockedLevel(ARM.lastUnlockedLevel, count);

        yield return null;
    }

    public IEnumerator LoadIntermediateLevels()
    {
        var count = LevelFileManager.intermedLevels.Count;    // how many levels are in total

        Save tempSave =  SaveManager.ReturnSaveFile();

        // because in case of calculations take too much time
        yield return null;   

        ARM.levelDifficulty = 1;
        ARM.totalLevels = count;
        ARM.totalStars = tempSave.totalIntermediateStars;
        ARM.lastUnlockedLevel = tempSave.lastUnlockedIntermediate;  // from which level we start
        ARM.SetLevels(tempSave.intermediateLevelsSave);

        ARM.Init();
        ARM.Refresh();

        HM.numberOfHints = tempSave.numberOfHints;

        LSS.SetAreaToLatestUnlockedLevel(ARM.lastUnlockedLevel, count);

        yield return null;
    }

    public IEnumerator LoadAdvancedLevels()
    {
        var count = LevelFileManager.advancedLevels.Count;    // how many levels are in total

        Save tempSave =  SaveManager.ReturnSaveFile();

        // because in case of calculations take too much time
        yield return null;   

        ARM.levelDifficulty = 2;
        ARM.totalLevels = count;
        ARM.totalStars = tempSave.totalAdvancedStars;
        ARM.lastUnlockedLevel = tempSave.lastUnlockedAdvanced;  // from which level we start
        ARM.SetLevels(tempSave.advancedLevelsSave);

        ARM.Init();
        ARM.Refresh();

        HM.numberOfHints = tempSave.numberOfHints;

        LSS.SetAreaToLatestUnlockedLevel(ARM.lastUnlockedLevel, count);

        yield return null;
    }

    public IEnumerator LoadExpertLevels()
    {
        var count = LevelFileManager.expertLevels.Count;    // how many levels are in total

        Save tempSave =  SaveManager.ReturnSaveFile();

        // because in case of calculations take too much time
        yield return null;   

        ARM.levelDifficulty = 3;
        ARM.totalLevels = count;
        ARM.totalStars = tempSave.totalExpertStars;
        ARM.lastUnlockedLevel = tempSave.lastUnlockedExpert;  // from which level we start
        ARM.SetLevels(tempSave.expertLevelsSave);

        ARM.Init();
        ARM.Refresh();

        HM.numberOfHints = tempSave.numberOfHints;

        LSS.SetAreaToLatestUnlockedLevel(ARM.lastUnlockedLevel, count);

        yield return null;
    }

    // from level selection to gameplay
    public void LoadLevelAndSwitchFromLevelSelection(int levelID)
    {
        // turn on game screen
        UIM.LoadGameScreen();

        // but a bit earlier, then screen appears
        LoadLevel(levelID);
    }

    // from main menu button
    public void LoadLastUnlockedLevel()
    {
        var allLvlSaves = SaveManager.ReturnSaveFile();

        HM.numberOfHints = allLvlSaves.numberOfHints;

        // turn on game screen
        UIM.LoadGameScreen();
 
        // Picks the hardest tier that has started. A lastUnlocked value of 0 means the tier is not
        // reached, so a 0 intermediate means play stays in beginner. For example, intermediate 4
        // with advanced 0 loads intermediate levelID 3.
        if (allLvlSaves.lastUnlockedIntermediate == 0)
        {
            LM.levelDifficulty = 0;
            // If lastUnlockedBeginner is 0 here, levelID becomes -1.
            LM.levelID = allLvlSaves.lastUnlockedBeginner - 1;
            LoadLevel(LM.levelID);
        }
        else if (allLvlSaves.lastUnlockedAdvanced == 0)
        {
            LM.levelDifficulty = 1;                  
            LM.levelID = allLvlSaves.lastUnlockedIntermediate - 1;
            LoadLevel(LM.levelID);
        }
        else if (allLvlSaves.lastUnlockedExpert == 0)
        {
            LM.levelDifficulty = 2;                  
            LM.levelID = allLvlSaves.lastUnlockedAdvanced - 1;
            LoadLevel(LM.levelID);
        }
        else
        {
            LM.levelDifficulty = 3;                  
            LM.levelID = allLvlSaves.lastUnlockedExpert - 1;
            LoadLevel(LM.levelID);
        }
    }
    #endregion

    #region LevelManagment

    // from prev level
    public void ReloadLevel()
    {
        LM.LoadAndCreateLevel(LM.levelID);
    }
    public void LoadPrevFromBtn()     // from prev btn, need to reset level, execute game and UI managers
    {
        // first check if hints are executing
        if (HM.enabledHint == true)
        {
            // Level switching is blocked while a hint plays, so it cannot run on a level that is
            // being torn down.
            return;
        }

        // don't allow to show pior first level
        if (LM.levelID == 0)
        {
            return;
        }

        // remove level
        LM.ResetGame();

        // reset legacy of game field after level
        GM.ResetStateOfLevel();

        // load level
        LoadPrevLevel();
    }

    public void LoadNextFromBtn()     // from next btn, need to reset level, execute game and UI managers
    {
        Save tempSave =  SaveManager.ReturnSaveFile();

        // first check if hints are executing
        if (HM.enabledHint == true)
        {
            return;
        }

        switch (LM.levelDifficulty) 
        {
            case 0:
                // lastUnlocked counts from 1 and levelID from 0. With lastUnlockedBeginner 5,
                // levelID 4 is the last reachable level, since 4+1 is at least 5.
                if ((LM.levelID + 1) >= tempSave.lastUnlockedBeginner) 
                {
                    return;
                }
            break;

            case 1:
                if ((LM.levelID + 1) >= tempSave.lastUnlockedIntermediate) 
                {
                    return;
                }
            break;

            case 2:
                if ((LM.levelID + 1) >= tempSave.lastUnlockedAdvanced) 
                {
                    return;
                }
            break;

            case 3:
                if ((LM.levelID + 1) >= tempSave.lastUnlockedExpert) 
                {
                    return;
                }
            break;
        }

        // remove level
        LM.ResetGame();

        // reset legacy of game field after level
        GM.ResetStateOfLevel();

        // load level
        LoadNextLevel();
    }

    public void LoadPrevLevel()     // from prev btn, need to reset level, execute game and UI managers
    {
        // No bounds check here; the level-0 guard is only in LoadPrevFromBtn.
        LM.LoadAndCreateLevel(LM.levelID - 1);
    }

    public void LoadNextLevel()     // from next btn, need to reset level, execute game and UI managers
    {
        LM.LoadAndCreateLevel(LM.levelID + 1);
    }

    public void LoadLevel (int levelID)        // this is used mostly for loading game
    {
        // because loading need some extra speed
        LM.LoadAndCreateLevel(levelID);
    }
    #endregion

    // will have fade out effect after game loaded
    IEnumerator SplashHideAfterGameLoading()
    {
        while (gameStarted == false)
        {
            yield return null;      // splash screen stays still till game is fully initialized
        }

        float t = 0;
        float duration = 1f;            // in seconds     
        // The alpha drops by 2 per second for 1 second, so it hits 0 by about 0.5 s and goes below
        // 0 for the rest of the time. SetActive(false) then hides it anyway.
        while (t < duration) 
        {
            // alpha goes down
            float delta = Time.deltaTime;
            splashScreen.GetComponent<tk2dSprite>().color -= new Color(0,0,0,delta * 2);

            t += delta;
            yield return null;
        }

        // turn it off at the end
        splashScreen.SetActive(false);
    }

    // from quit button on pause screen
    public void ExitApplication()
    {
        // first save game state
        var tempSave = SaveManager.ReturnSaveFile();
        // The save is written before Quit because Application.Quit does nothing in the editor, and
        // on some platforms the process may end without further callbacks.
        SaveManager.SaveSaveFile(tempSave);

        // ok, wanna leave? no problem, screw off >_<"
        Application.Quit();
    }

    // only from esc
    IEnumerator JumpFromGameToLevelSelectionMenu()
    {
        // first start transition screen
        yield return StartCoroutine(UIM.LoadLevelSelectionScreen());

        // Runs after the transition coroutine finishes, so the level is cleared while the game
        // screen is covered.
        LM.ResetGame();
        GM.ResetStateOfLevel();

        yield return null;
    }

    // for esc button on phone
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // on pause screen and instructions is visible
            if (UIM.gamePause.transform.localPosition.x == 0) 
            {
                // While instructions are open over pause, Escape closes them only when allowed and
                // never unpauses directly.
                if(UIM.visibleInstructions == true) 
                {
                    if (UIM.canGoBackFromInstructions == true)
                    {
                        UIM.ShowInstructions(false);
                    }
                }
                else
                {
                    UIM.PauseGame(false);
                }
            }
            // on quit screen 
            else if (UIM.gameQuit.transform.localPosition.x == 0) 
            {
                UIM.QuitGame(false);
            }
            else if (UIM.game.activeInHierarchy == true && UIM.gamePause.transform.localPosition.x == -11 
                    && UIM.gameWon.transform.localPosition.x == -11)          // in game, but not if pause or won screen is visible
            {
                // can jump to level selection screen or also exit while in game
                StartCoroutine(JumpFromGameToLevelSelectionMenu());
            }
            else if (UIM.language.activeInHierarchy == true || UIM.instructions.activeInHierarchy == true)
            {
                // Language and instructions screens both open from options, so back returns there.
                UIM.LoadOptionsMenuScreen();
            }
            else if (UIM.levelSelection.activeInHierarchy == true) 
            {
                UIM.LoadDifficultySelectionScreen();
            }
            else if (UIM.difficultySelection.activeInHierarchy == true || UIM.options.activeInHierarchy == true) 
            {
                UIM.LoadMainMenuScreen();
            }
            else if (UIM.mainMenu.activeInHierarchy == true)
            {
                // if quit screen isnt visible, show it
                if (UIM.gameQuit.transform.localPosition.x == -11) 
                {
                    UIM.QuitGame(true);
                }
            }
        }
    }

    /// <summary>
    /// Before gameStarted, AM may not be initialised, so focus changes are ignored. Only channels
    /// the player left on are paused or resumed.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        // if game is initialized
        if (gameStarted == false)
        {
            return;
        }

        if (hasFocus == false)  // means game is deactivated
        {
            if (sounds == true) 
            {
                AM.StartOrStopSounds(false);
            }

            if (music == true) 
            {
                AM.StartOrStopMusic(false);
            }
        }
        else
        {
            if (sounds == true) 
            {
                AM.StartOrStopSounds(true);
            }

            if (music == true) 
            {
                AM.StartOrStopMusic(true);
            }
        }
    }
}
