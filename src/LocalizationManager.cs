/*
 * Loads translated text through the SmartLocalization LanguageManager, copies it onto TextMeshPro
 * labels and then applies per-language font sizes. Init must run first to cache the
 * LanguageManager; GameFlowManager does this before calling FirstStart (when no language is stored
 * yet) or ChangeLanguagetTo (with the stored ID). Both paths end the same way: ReloadAllStrings,
 * then ChangeSizesOfTextFields, with the language ID written back through
 * GameFlowManager.SaveOnlyLanguage. Language IDs follow one numbering everywhere here: 1 en, 2 de,
 * 3 es, 4 fr, 5 it, 6 pt-BR.
 */
using UnityEngine;
using TMPro;

using SmartLocalization;

public class LocalizationManager : MonoBehaviour {
    /// <summary>
    /// GFM stores the chosen language ID through SaveOnlyLanguage and is also the route to UIM for
    /// refreshing the sound and music labels after a language change.
    /// </summary>
    [Header("Manager")]
    public GameFlowManager GFM;

    [Header("Localized strings")]
    #region strings
    public string advanced;
    public string begginer;
    public string intermediate;
    public string expert;
    [Space]
    public string about;
    public string back;
    public string best;
    public string gamePaused;
    public string hint;
    public string home;
    public string info;
    public string inMoves;
    public string instructions;
    public string instructionsWord;
    public string language;
    public string levelComplete;
    public string level;
    public string levels;
    public string locked;
    public string move;
    public string moves;
    public string music;
    public string next;
    public string off;
    public string on;
    public string options;
    public string pause;
    public string play;
    public string previous;
    public string quit;
    public string reallyQuit;
    public string replay;
    public string restart;
    public string resume;
    public string solvedIn;
    public string sounds;
    public string target;
    public string undo;
    #endregion

    #region Loc strings UI
    [Header("UI Elements")]
    public TMPro.TextMeshPro UI_play;
    public TMPro.TextMeshPro[] UI_levels;
    public TMPro.TextMeshPro UI_options;
    public TMPro.TextMeshPro[] UI_sounds;
    public TMPro.TextMeshPro[] UI_music;
    public TMPro.TextMeshPro UI_language;
    public TMPro.TextMeshPro UI_about;
    public TMPro.TextMeshPro[] UI_begginer;
    public TMPro.TextMeshPro[] UI_intermediate;
    public TMPro.TextMeshPro[] UI_advanced;
    public TMPro.TextMeshPro[] UI_expert;
    public TMPro.TextMeshPro UI_move;              // in game screen
    public TMPro.TextMeshPro[] UI_target;              
    public TMPro.TextMeshPro[] UI_best;              
    public TMPro.TextMeshPro UI_hint;
    public TMPro.TextMeshPro UI_pause;
    public TMPro.TextMeshPro UI_undo;
    public TMPro.TextMeshPro UI_restart;              // on game screen
    public TMPro.TextMeshPro UI_gamepaused;
    public TMPro.TextMeshPro[] UI_instructions;        // mainmenu and pause screen
    public TMPro.TextMeshPro UI_instructionsWord;       
    public TMPro.TextMeshPro UI_mainmenu;
    public TMPro.TextMeshPro UI_levelWon;
    public TMPro.TextMeshPro UI_replay;
    public TMPro.TextMeshPro UI_next;
    public TMPro.TextMeshPro UI_quit;
    public TMPro.TextMeshPro UI_reallyQuit;
    #endregion

    #region Keys
    [Header ("Keys")]
    public string aboutKey  = "AboutKey";
    public string advancedKey  = "AdvancedKey";
    public string backKey  = "BackKey";
    public string beginnerKey  = "BeginnerKey";
    public string bestKey  = "BestKey";
    public string expertKey  = "ExpertKey";
    public string gamePausedKey  = "GamePausedKey";
    public string hintKey  = "HintKey";
    public string homeKey  = "HomeKey";
    public string infoKey  = "InfoKey";
    public string inMovesKey  = "InMovesKey";
    public string instructionsKey  = "InstructionsKey";
    public string instructionsWordkey  = "InstructionsWordKey";
    public string intermediateKey  = "IntermediateKey";
    public string languageKey  = "LanguageKey";
    public string levelCompleteKey  = "LevelCompletedKey";
    public string levelKey  = "LevelKey";
    public string levelsKey  = "LevelsKey";
    public string lockedKey  = "LockedKey";
    public string moveKey  = "MoveKey";
    public string movesKey  = "MovesKey";
    public string musicKey  = "MusicKey";
    public string nextKey  = "NextKey";
    public string offKey  = "OffKey";
    public string onKey  = "OnKey";
    public string optionsKey  = "OptionsKey";
    public string pauseKey  = "PauseKey";
    public string playKey  = "PlayKey";
    public string previousKey  = "PreviousKey";
    public string quitKey  = "QuitKey";
    public string reallyQuitKey  = "ReallyQuitKey";
    public string replayKey  = "ReplayKey";
    public string restartKey  = "RestartKey";
    public string resumeKey  = "ResumeKey";
    public string solvedInKey  = "SolvedInKey";
    public string soundsKey  = "SoundsKey";
    public string targetKey  = "TargetKey";
    public string undoKey  = "UndoKey";

    #endregion

    /// <summary>
    /// Cached LanguageManager singleton. It stays null until Init runs, so every method below
    /// depends on Init having been called first.
    /// </summary>
    private SmartLocalization.LanguageManager LangM;

    /// <summary>
    /// -1 means no supported language has been applied yet. It stays -1 when the system language is
    /// "Unknown" or unsupported, which makes FirstStart skip the save and leaves
    /// ChangeSizesOfTextFields with no matching case.
    /// </summary>
    public int languageID = -1;

    public void Init()
    {
        // Only caches the singleton; it loads no language and changes no text.
        LangM = LanguageManager.Instance;
    }
    // set localization on start
    public void FirstStart()
    {
        // Example: if the system language is Japanese, the else branch loads the default language
        // and languageID stays -1. Nothing is saved here and the font sizes keep their scene
        // values. GameFlowManager has already stored 1 under its language key, so on the next
        // launch LoadLanguage calls ChangeLanguagetTo(1) and the English sizes apply.
        SetLanguageOnStart();
        if (languageID != -1)
            GFM.SaveOnlyLanguage(languageID);
        ReloadAllStrings();
        ChangeSizesOfTextFields(languageID);
    }

    public void SetLanguageOnStart()
    {
        // Matching below is by exact English name; any name not listed falls through to the final
        // else.
        string LanguageSystem = LangM.GetSystemLanguageEnglishName();
        
        Debug.Log("Detected language of system: " + LanguageSystem);

        // Returning here also skips the "Language set to" log line, so the culture that was
        // already loaded stays in use.
        if (LanguageSystem == "Unknown")
        {
            // does nothing, game relies on default file which is english
            return;
        }
        else if (LanguageSystem == "English")
        {
            LangM.ChangeLanguage("en");
            languageID = 1;
        }
        else if (LanguageSystem == "French")
        {
            LangM.ChangeLanguage("fr");
            languageID = 4;
        }
        else if (LanguageSystem == "German")
        {
            LangM.ChangeLanguage("de");
            languageID = 2;
        }
        else if (LanguageSystem == "Italian")
        {
            LangM.ChangeLanguage("it");
            languageID = 5;
        }
        else if (LanguageSystem == "Portuguese")
        {
            // Both "Portuguese" and "Portuguese (Brazil)" load pt-BR with ID 6, so any Portuguese
            // system gets the Brazilian texts and the ID 6 font sizes.
            LangM.ChangeLanguage("pt-BR");
            languageID = 6;
        }
        else if (LanguageSystem == "Portuguese (Brazil)")
        {
            LangM.ChangeLanguage("pt-BR");
            languageID = 6;
        }
        else if (LanguageSystem == "Spanish")
        {
            LangM.ChangeLanguage("es");
            languageID = 3;
        }
        else 
        {
            // An unsupported system language still gets the default language's texts, but
            // languageID is left at -1, so nothing is saved and no size case runs.
            LangM.ChangeLanguage(LangM.defaultLanguage);    // just in case
        }

        Debug.Log("Language set to " + LangM.CurrentlyLoadedCulture.englishName);
    }

    // it is called from options menu, when user chooses another language in options menu
    public void ChangeLanguagetTo(int langID)
    {
        // The ID is stored before the switch, even when it is outside 1–6. For example, langID 7
        // changes no culture, but 7 is still saved and passed on to ChangeSizesOfTextFields, which
        // matches no case. The previous language's texts and sizes therefore stay.
        languageID = langID; 

        // The same ID-to-culture mapping as SetLanguageOnStart; the two must be kept in step when
        // a language is added.
        switch (langID)
        {
            case 1:
                LangM.ChangeLanguage("en");
            break;

            case 2:
                LangM.ChangeLanguage("de");
            break;

            case 3:
                LangM.ChangeLanguage("es");
            break;

            case 4:
                LangM.ChangeLanguage("fr");
            break;

            case 5:
                LangM.ChangeLanguage("it");
            break;

            case 6:
                LangM.ChangeLanguage("pt-BR");
            break;
        }

        // On startup this receives the value that was just read from PlayerPrefs, so it writes the
        // same value back.
        GFM.SaveOnlyLanguage(langID);

        Debug.Log("[*] Language set to " +  LangM.CurrentlyLoadedCulture.englishName);     // works nice

        // Strings are reloaded before sizes, and the sound-state refresh runs last, so that
        // refresh works on labels that already hold the new text and size.
        ReloadAllStrings();
        ChangeSizesOfTextFields(langID);

        // change the size, position of sound and music states
        GFM.UIM.ReloadSoundStates();
    }

    private void ReloadAllStrings()
    {
        #region ReloadStrings
        // The first half fetches every string into its field. Some of them (back, info, inMoves,
        // level, locked, moves, off, on, previous, resume, solvedIn) go onto no label here. Code
        // reading those public fields sees the new language only after this method has run.
        about = LangM.GetTextValue(aboutKey);
        
        advanced = LangM.GetTextValue(advancedKey);
        begginer = LangM.GetTextValue(beginnerKey);
        intermediate = LangM.GetTextValue(intermediateKey);
        expert = LangM.GetTextValue(expertKey);
        
        back = LangM.GetTextValue(backKey);
        
        best = LangM.GetTextValue(bestKey);
        
        gamePaused = LangM.GetTextValue(gamePausedKey);
        
        hint = LangM.GetTextValue(hintKey);
        
        home = LangM.GetTextValue(homeKey);
        
        info = LangM.GetTextValue(infoKey);
        
        inMoves = LangM.GetTextValue(inMovesKey);
        
        instructions = LangM.GetTextValue(instructionsKey);
        instructionsWord = LangM.GetTextValue(instructionsWordkey);
        
        language = LangM.GetTextValue(languageKey);
        
        levelComplete = LangM.GetTextValue(levelCompleteKey);
        
        level = LangM.GetTextValue(levelKey);
        levels = LangM.GetTextValue(levelsKey);
        
        locked = LangM.GetTextValue(lockedKey);
        
        move = LangM.GetTextValue(moveKey);
        moves = LangM.GetTextValue(movesKey);
        
        music = LangM.GetTextValue(musicKey);
        
        next = LangM.GetTextValue(nextKey);
        
        off = LangM.GetTextValue(offKey);
        on = LangM.GetTextValue(onKey);
        
        options = LangM.GetTextValue(optionsKey);
        
        pause = LangM.GetTextValue(pauseKey);
        
        play = LangM.GetTextValue(playKey);
        
        previous = LangM.GetTextValue(previousKey);
        
        quit = LangM.GetTextValue(quitKey);
        reallyQuit = LangM.GetTextValue(reallyQuitKey);
        
        replay = LangM.GetTextValue(replayKey);
        
        restart = LangM.GetTextValue(restartKey);
        
        resume = LangM.GetTextValue(resumeKey);
        
        solvedIn = LangM.GetTextValue(solvedInKey);
        
        sounds = LangM.GetTextValue(soundsKey);
        
        target = LangM.GetTextValue(targetKey);
        
        undo = LangM.GetTextValue(undoKey);
        #endregion

        #region ChangeTextFields
        // The second half copies strings onto labels. An unassigned label throws here, which ends
        // this method and skips the font-size step in the caller.
        UI_play.text = play;

        foreach (var item in UI_levels)
        {
            item.text = levels;
        }

        UI_options.text = options;

        foreach (var item in UI_sounds)
        {
            item.text = sounds;
        }

        foreach (var item in UI_music)
        {
            item.text = music;
        }

        UI_language.text = language;
        UI_about.text = about;

        foreach (var item in UI_begginer)
        {
            item.text = begginer;
        }

        foreach (var item in UI_intermediate)
        {
            item.text = intermediate;
        }

        foreach (var item in UI_advanced)
        {
            item.text = advanced;
        }

        foreach (var item in UI_expert)
        {
            item.text = expert;
        }

        // UI_move takes the singular "move" text; the plural "moves" is fetched above but not
        // written to any label here.
        UI_move.text = move;

        foreach (var item in UI_target)
        {
            item.text = target;
        }

        foreach (var item in UI_best)
        {
            item.text = best;
        }

        UI_hint.text = hint;
        UI_pause.text = pause;
        UI_undo.text = undo;
        UI_restart.text = restart;
        UI_gamepaused.text = gamePaused;

        // Exactly two instruction labels are written; any further entries in UI_instructions keep
        // their old text.
        UI_instructions[0].text = instructions;
        UI_instructions[1].text = instructions;
        
        UI_instructionsWord.text = instructionsWord;
        // Labels are not always matched by name: UI_mainmenu shows the "home" string and
        // UI_levelWon shows "levelComplete".
        UI_mainmenu.text = home;
        UI_levelWon.text = levelComplete;
        UI_replay.text = replay;
        UI_next.text = next;
        UI_quit.text = quit;
        UI_reallyQuit.text = reallyQuit;
        #endregion
    }

    #region ChangeSizes
    // changes sizes of fields, so that texts looks a bit nicer
    private void ChangeSizesOfTextFields(int langID)
    {
        // Every case sets the same 26 properties, so a new language case must set all 26; any it
        // skips keeps the size from the last language applied. Labels outside this list (UI_about,
        // UI_language, UI_best, UI_target, UI_instructions, UI_mainmenu, UI_reallyQuit,
        // UI_sounds[0], UI_music[0]) keep their scene size in every language.
        switch (langID)
        {
            case 1:         // english 

                // English sizes. UI_levels[0] (7), UI_begginer[0] (4.5) and UI_quit (6.75) match
                // German and Spanish; French, Italian and Portuguese set 6.4, 6.4 and 6.3 for
                // UI_levels[0].
                UI_play.fontSize = 8.5f;    
                UI_levels[0].fontSize = 7f; 
                UI_options.fontSize = 6f;
                UI_begginer[0].fontSize = 4.5f;  
                UI_intermediate[0].fontSize = 4.5f; 
                UI_intermediate[1].fontSize = 4.5f; 
                UI_advanced[0].fontSize = 4.5f;
                UI_advanced[1].fontSize = 4.5f; 
                UI_expert[0].fontSize = 4.5f; 
                UI_expert[1].fontSize = 4.5f; 
                UI_hint.fontSize = 5f; 
                UI_pause.fontSize = 5f;  
                UI_undo.fontSize = 5f;
                UI_restart.fontSize = 5f;
                UI_move.fontSize = 6f;
                UI_gamepaused.fontSize = 6.75f;
                UI_sounds[1].fontSize = 4.5f;
                UI_music[1].fontSize = 4.5f;
                UI_sounds[2].fontSize = 4.5f;
                UI_music[2].fontSize = 4.5f;
                UI_instructionsWord.fontSize = 4f; 
                UI_levelWon.fontSize = 5f;
                UI_levels[1].fontSize = 4.5f;
                UI_replay.fontSize = 4.5f;
                UI_next.fontSize = 4.5f;
                UI_quit.fontSize = 6.75f;
            break;

            case 2:         // german 

                // German sets the smallest UI_options (3.6) and UI_advanced (3.7) among the first
                // three languages, and drops UI_levels[1], UI_replay and UI_next from 4.5 to 3.3.
                UI_play.fontSize = 6.7f;  
                UI_levels[0].fontSize = 7f;    
                UI_options.fontSize = 3.6f;
                UI_begginer[0].fontSize = 4.5f;  
                UI_intermediate[0].fontSize = 4.5f; 
                UI_intermediate[1].fontSize = 4.5f; 
                UI_advanced[0].fontSize = 3.7f;
                UI_advanced[1].fontSize = 3.7f;
                UI_expert[0].fontSize = 4.5f; 
                UI_expert[1].fontSize = 4.5f; 
                UI_hint.fontSize = 4f; 
                UI_pause.fontSize = 4f; 
                UI_undo.fontSize = 4f;
                UI_restart.fontSize = 4f;
                UI_move.fontSize = 6f;
                UI_gamepaused.fontSize = 6.2f;
                UI_sounds[1].fontSize = 4.5f;
                UI_music[1].fontSize = 4.5f;
                UI_sounds[2].fontSize = 4.5f;
                UI_music[2].fontSize = 4.5f;
                UI_instructionsWord.fontSize = 4.5f; 
                UI_levelWon.fontSize = 4.1f;
                UI_levels[1].fontSize = 3.3f;
                UI_replay.fontSize = 3.3f;
                UI_next.fontSize = 3.3f;
                UI_quit.fontSize = 6.75f;

            break; 

            case 3:         // spanish

                UI_play.fontSize = 7.5f;    
                UI_levels[0].fontSize = 6.5f;  
                UI_options.fontSize = 6f;
                UI_begginer[0].fontSize = 4.5f;  
                UI_intermediate[0].fontSize = 4.5f; 
                UI_intermediate[1].fontSize = 4.5f; 
                UI_advanced[0].fontSize = 4.5f;
                UI_advanced[1].fontSize = 4.5f; 
                UI_expert[0].fontSize = 4.5f; 
                UI_expert[1].fontSize = 4.5f; 
                UI_hint.fontSize = 4.5f; 
                UI_pause.fontSize = 4.5f; 
                UI_undo.fontSize = 4.5f;
                UI_restart.fontSize = 4.5f;
                // Spanish sets UI_move to 2.95, less than half the 6 used by English, German and
                // French.
                UI_move.fontSize = 2.95f;
                UI_gamepaused.fontSize = 6f;
                UI_sounds[1].fontSize = 4.5f;
                UI_music[1].fontSize = 4.5f;
                UI_sounds[2].fontSize = 4.5f;
                UI_music[2].fontSize = 4.5f;
                UI_instructionsWord.fontSize = 3.6f; 
                UI_levelWon.fontSize = 4.5f;
                UI_levels[1].fontSize = 3.3f;
                UI_replay.fontSize = 3.3f;
                UI_next.fontSize = 3.3f;
                UI_quit.fontSize = 6.75f;

            break;

            case 4:         // french

                UI_play.fontSize = 7f;    
                UI_levels[0].fontSize = 6.4f;   
                UI_options.fontSize = 6f;
                UI_begginer[0].fontSize = 4.5f;  
                UI_intermediate[0].fontSize = 4.2f; 
                UI_intermediate[1].fontSize = 4.2f; 
                UI_advanced[0].fontSize = 4.5f;
                UI_advanced[1].fontSize = 4.5f; 
                UI_expert[0].fontSize = 4.5f; 
                UI_expert[1].fontSize = 4.5f; 
                // French sets the four in-game buttons (hint, pause, undo, restart) to 3.5, and
                // UI_intermediate to 4.2 instead of 4.5.
                UI_hint.fontSize = 3.5f; 
                UI_pause.fontSize = 3.5f;  
                UI_undo.fontSize = 3.5f;
                UI_restart.fontSize = 3.5f;
                UI_move.fontSize = 6f;
                UI_gamepaused.fontSize = 5.5f;
                UI_sounds[1].fontSize = 4f;
                UI_music[1].fontSize = 4f;
                UI_sounds[2].fontSize = 4f;
                UI_music[2].fontSize = 4f;
                UI_instructionsWord.fontSize = 4f; 
                UI_levelWon.fontSize = 5f;
                UI_levels[1].fontSize = 4.2f;
                UI_replay.fontSize = 4.2f;
                UI_next.fontSize = 4.2f;
                UI_quit.fontSize = 6.75f;

            break;

            case 5:         // italian

                UI_play.fontSize = 7f;    
                UI_levels[0].fontSize = 6.4f;    
                UI_options.fontSize = 4f;
                UI_begginer[0].fontSize = 4.5f;  
                UI_intermediate[0].fontSize = 4.5f; 
                UI_intermediate[1].fontSize = 4.5f; 
                UI_advanced[0].fontSize = 4.5f;
                UI_advanced[1].fontSize = 4.5f; 
                UI_expert[0].fontSize = 4.5f; 
                UI_expert[1].fontSize = 4.5f; 
                // Italian sets the in-game buttons to 2.75, the smallest in any case, while
                // raising UI_gamepaused to 8 and UI_quit to 8.5.
                UI_hint.fontSize = 2.75f; 
                UI_pause.fontSize = 2.75f; 
                UI_undo.fontSize = 2.75f;
                UI_restart.fontSize = 2.75f;
                UI_move.fontSize = 5.75f;
                UI_gamepaused.fontSize = 8f;
                UI_sounds[1].fontSize = 4f;
                // Italian and Portuguese size the music labels (3.5) smaller than the sounds
                // labels (4); the other languages use one size for both.
                UI_music[1].fontSize = 3.5f;
                UI_sounds[2].fontSize = 4f;
                UI_music[2].fontSize = 3.5f;
                UI_instructionsWord.fontSize = 4f; 
                UI_levelWon.fontSize = 4.4f;
                UI_levels[1].fontSize = 4.2f;
                UI_replay.fontSize = 4.2f;
                UI_next.fontSize = 4.2f;
                UI_quit.fontSize = 8.5f;

            break;

            case 6:         // portugal

                // Portuguese sets UI_play to 4.4, roughly half the English 8.5, and UI_move to
                // 3.15.
                UI_play.fontSize = 4.4f;    
                UI_levels[0].fontSize = 6.3f;    
                UI_options.fontSize = 3.5f;
                UI_begginer[0].fontSize = 4.5f;  
                UI_intermediate[0].fontSize = 4f; 
                UI_intermediate[1].fontSize = 4f; 
                UI_advanced[0].fontSize = 4.5f;
                UI_advanced[1].fontSize = 4.5f; 
                UI_expert[0].fontSize = 4.5f; 
                UI_expert[1].fontSize = 4.5f; 
                UI_hint.fontSize = 4.5f; 
                UI_pause.fontSize = 4.5f;  
                UI_undo.fontSize = 4.5f;
                UI_restart.fontSize = 4.5f;
                UI_move.fontSize = 3.15f;
                UI_gamepaused.fontSize = 7f;
                UI_sounds[1].fontSize = 4f;
                UI_music[1].fontSize = 3.5f;
                UI_sounds[2].fontSize = 4f;
                UI_music[2].fontSize = 3.5f;
                UI_instructionsWord.fontSize = 4f; 
                UI_levelWon.fontSize = 5f;
                UI_levels[1].fontSize = 4.5f;
                UI_replay.fontSize = 4.5f;
                UI_next.fontSize = 4.5f;
                UI_quit.fontSize = 8.5f;

            break;
        }
    }   // ChangeSizesOfTextFields
    #endregion
}
