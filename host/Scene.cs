// Builds the objects that the Unity scene holds and sets the scripts' public fields, as the
// Unity player does when it loads the scene.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Scene
{
    public GameFlowManager GFM;
    public GameManager GM;
    public LevelManager LM;
    public UIManager UIM;
    public AllRowsManager ARM;
    public HintsManager HM;
    public ResolutionManager RM;
    public AudioManager AM;
    public LocalizationManager LcM;
    public Transform board;
    /// <summary>
    /// These are the root objects made by Screen(), in build order. Host prints them in this order.
    /// </summary>
    public List<GameObject> screens = new List<GameObject>();

    /// <summary>
    /// Each of the four dispensers is given 12 blocks made up front.
    /// </summary>
    const int poolSize = 12;
    /// <summary>
    /// There are 4 rows of 4 buttons, named Level1 to Level16.
    /// </summary>
    const int levelRows = 4;
    /// <summary>
    /// This object is the message target of every button made by Button().
    /// </summary>
    ButtonsManager BM;

    public Scene()
    {
        GameObject camera = Make("Main Camera", null, 0, 0);
        // The MainCamera tag lets Camera.main, which Host uses throughout, find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        Transform managers = Make("Managers", null, 0, 0).transform;
        // GameManager sits on a "Game" child of Managers, while the other managers are direct
        // children.
        GM = Add<GameManager>("GameManager", Make("Game", managers, 0, 0).transform);
        GFM = Add<GameFlowManager>("GameFlowManager", managers);
        LM = Add<LevelManager>("LevelManager", managers);
        LevelFileManager LFM = Add<LevelFileManager>("LevelFileManager", managers);
        UIM = Add<UIManager>("UIManager", managers);
        ARM = Add<AllRowsManager>("AllRowsManager", managers);
        LevelScrollScript LSS = Add<LevelScrollScript>("LevelScrollScript", managers);
        HM = Add<HintsManager>("HintsManager", managers);
        RM = Add<ResolutionManager>("ResolutionManager", managers);
        AM = Add<AudioManager>("AudioManager", managers);
        LcM = Add<LocalizationManager>("LocalizationManager", managers);
        BM = Add<ButtonsManager>("ButtonsManager", managers);
        Add<SwipeManager>("SwipeManager", managers).GM = GM;

        // References are set by hand as the Unity editor would set them. Each manager gets only
        // the fields listed here.
        GFM.GM = GM; GFM.LM = LM; GFM.LFM = LFM; GFM.UIM = UIM; GFM.ARM = ARM; GFM.LSS = LSS;
        GFM.HM = HM; GFM.RM = RM; GFM.AM = AM; GFM.LcM = LcM;
        GM.LM = LM; GM.GFM = GFM; GM.UIM = UIM; GM.HM = HM;
        LM.GM = GM; LM.UIM = UIM; LM.HM = HM;
        UIM.LM = LM; UIM.GFM = GFM; UIM.GM = GM;
        ARM.GFM = GFM;
        HM.GM = GM;
        LcM.GFM = GFM;
        AM.GFM = GFM;
        BM.GM = GM; BM.LM = LM; BM.UIM = UIM; BM.HM = HM; BM.AM = AM;

        AM.musicSource = Add<AudioSource>("music", AM.transform);
        AM.musicSource.clip = new AudioClip { name = "music" };
        AM.soundsSource = Add<AudioSource>("sounds", AM.transform);
        // clipNames[i] names clips[i]. Entries 3 to 6 are named only by their index.
        AM.clips = new AudioClip[10];
        string[] clipNames = { "levelWon", "button", "tileSwipe", "clip3", "clip4", "clip5", "clip6", "star1", "star2", "star3" };
        for (int i = 0; i < clipNames.Length; i++)
            AM.clips[i] = new AudioClip { name = clipNames[i] };

        // The backgrounds are roots but are not added to screens, so Host never prints them.
        UIM.mainMenuBg = Make("mainMenuBg", null, 0, 0);
        UIM.levelSelectionBg = Make("levelSelectionBg", null, 0, 0);
        UIM.gameBg = Make("gameBg", null, 0, 0);
        GFM.splashScreen = Screen("splashScreen");
        GFM.splashScreen.AddComponent<tk2dSprite>();
        // The build order sets the print order. BuildGameWon must follow BuildMainMenu because it
        // reuses UI_levels[0]. BuildGamePause must follow BuildInstructions because it fills
        // UI_instructions[1].
        BuildMainMenu();
        BuildDifficultySelection();
        BuildLevelSelection(LSS);
        BuildGame();
        BuildOptions();
        BuildLanguage();
        BuildInstructions();
        BuildGameWon();
        BuildGamePause();
        BuildGameQuit();
        GFM.GameField = UIM.game;
        // Find is scoped to one screen because names like LoadMainMenu occur on several screens.
        RM.backButtons = new GameObject[] {
            Find(UIM.difficultySelection, "LoadMainMenu"), Find(UIM.levelSelection, "LoadDifficultySelection"),
            Find(UIM.options, "LoadMainMenu"), Find(UIM.language, "LoadOptions") };
    }

    void BuildMainMenu()
    {
        UIM.mainMenu = Screen("mainMenu");
        Transform buttons = Make("mainMenuButtons", UIM.mainMenu.transform, 0, 0).transform;
        RM.mainMenuButtons = buttons.gameObject;
        // The four buttons are stacked 2 units apart, from y 2.5 down to -3.5. Each label sits at
        // its button's origin.
        LcM.UI_play = Text("UI_play", Button("PlayGame", buttons, 0, 2.5f), 0, 0);
        // This one-element array is replaced in BuildGameWon by a two-element array that keeps
        // this text first.
        LcM.UI_levels = new TextMeshPro[] { Text("UI_levels0", Button("LoadDifficultySelection", buttons, 0, 0.5f), 0, 0) };
        LcM.UI_options = Text("UI_options", Button("LoadOptions", buttons, 0, -1.5f), 0, 0);
        LcM.UI_instructionsWord = Text("UI_instructionsWord", Button("LoadInstructions", buttons, 0, -3.5f), 0, 0);
    }

    void BuildDifficultySelection()
    {
        Transform screen = (UIM.difficultySelection = Screen("difficultySelection")).transform;
        // The beginner button sits directly on the screen. Its handler is LoadLevelSelection, and
        // only its tag sets it apart from the other tiers' buttons.
        Transform beginner = Button("diff_0", screen, 0, 4.5f, "LoadLevelSelection");
        beginner.gameObject.tag = "diff_0";
        LcM.UI_begginer = new TextMeshPro[] { Text("UI_begginer0", beginner, 0, 0.3f) };
        UIM.begginerStars = Text("begginerStars", beginner, 0, -0.3f);
        UIM.begginerBadge = Make("begginerBadge", beginner, 1.5f, 0);
        LcM.UI_intermediate = Tier(screen, 1, 2f, out UIM.intermediateUnlocked, out UIM.intermediateLocked, out UIM.intermediateStars, out UIM.intermediateBadge);
        LcM.UI_advanced = Tier(screen, 2, -0.5f, out UIM.advancedUnlocked, out UIM.advancedLocked, out UIM.advancedStars, out UIM.advancedBadge);
        LcM.UI_expert = Tier(screen, 3, -3f, out UIM.expertUnlocked, out UIM.expertLocked, out UIM.expertStars, out UIM.expertBadge);
        Button("LoadMainMenu", screen, 3.5f, -6.5f);
    }

    /// <summary>
    /// For difficulty 2, this makes advancedUnlocked and advancedLocked at the same y, a diff_2
    /// button under the unlocked holder, and the texts UI_advanced0 on the button and UI_advanced1
    /// on the locked holder.
    /// </summary>
    TextMeshPro[] Tier(Transform screen, int difficulty, float y, out GameObject unlocked, out GameObject locked, out TextMeshPro stars, out GameObject badge)
    {
        string[] names = { "", "intermediate", "advanced", "expert" };
        unlocked = Make(names[difficulty] + "Unlocked", screen, 0, y);
        locked = Make(names[difficulty] + "Locked", screen, 0, y);
        Transform button = Button("diff_" + difficulty, unlocked.transform, 0, 0, "LoadLevelSelection");
        button.gameObject.tag = "diff_" + difficulty;
        stars = Text(names[difficulty] + "Stars", button, 0, -0.3f);
        badge = Make(names[difficulty] + "Badge", button, 1.5f, 0);
        string field = "UI_" + names[difficulty];
        return new TextMeshPro[] { Text(field + "0", button, 0, 0.3f), Text(field + "1", locked.transform, 0, 0) };
    }

    void BuildLevelSelection(LevelScrollScript LSS)
    {
        Transform screen = (UIM.levelSelection = Screen("levelSelection")).transform;
        RM.levelSelectionPanel = Make("levelSelectionPanel", screen, 0, 6.5f);
        ARM.textDifficulty = Text("textDifficulty", RM.levelSelectionPanel.transform, 0, 0.5f);
        ARM.textStars = Text("textStars", RM.levelSelectionPanel.transform, 0, -0.5f);
        RM.scrollableArea = Make("scrollableArea", screen, -4, 4);
        // The area sits at (-4, 4) and its collider's center is offset by (4, -4.5). The collider
        // therefore spans screen x -4 to 4 and y -5 to 4.
        BoxCollider area = RM.scrollableArea.AddComponent<BoxCollider>();
        area.center = new Vector3(4, -4.5f, 0);
        area.size = new Vector3(8, 9, 1);
        LSS.scrollArea = RM.scrollableArea.AddComponent<tk2dUIScrollableArea>();
        ARM.rows = new LevelRow[levelRows];
        for (int i = 0; i < levelRows; i++)
        {
            // Rows step down 2.4 units from y -1.2, so row 4 is at -8.4, half a unit toward the
            // camera side in z. Buttons at row x -3, -1, 1 and 3 land at screen x -3 to 3 once the
            // offsets of 4 and -4 cancel.
            ARM.rows[i] = Add<LevelRow>("row" + (i + 1), RM.scrollableArea.transform, 4, -1.2f - 2.4f * i, -0.5f);
            ARM.rows[i].fourButtons = new LevelButton[4];
            for (int j = 0; j < 4; j++)
            {
                // The number is i*4+j+1, so row i=1, column j=2 is Level7.
                LevelButton button = Add<LevelButton>("Level" + (i * 4 + j + 1), ARM.rows[i].transform, -3 + 2 * j, 0);
                // Level buttons send OnClick to themselves rather than to ButtonsManager.
                Item(button.gameObject, button.gameObject, "OnClick");
                button.GFM = GFM;
                button.levelText = Text("levelText", button.transform, 0, 0.3f);
                button.stars = new GameObject[3];
                for (int k = 0; k < 3; k++)
                    button.stars[k] = Make("star" + (k + 1), button.transform, -0.5f + 0.5f * k, -0.4f);
                button.lockedIcon = Make("locked", button.transform, 0, 0);
                ARM.rows[i].fourButtons[j] = button;
            }
        }
        Button("LoadDifficultySelection", screen, 3.5f, -6.5f);
    }

    void BuildGame()
    {
        Transform screen = (UIM.game = Screen("game")).transform;
        RM.gameArea = Make("gameArea", screen, 0, 0);
        // Cells are 1.5 units apart, so cell (5, 5) is at (-3.7 + 7.5, -4.65 + 7.5) = (3.8, 2.85)
        // on the screen.
        board = Make("board", screen, -3.7f, -4.65f).transform;
        // The red block is a direct child of the board, horizontal and two cells long. It stays
        // hidden until LoadAndCreateLevel activates it.
        LM.redBlock = Block("redBlock", "redBlock", board, 2, true);
        LM.redBlock.gameObject.SetActive(false);
        // The dispensers are children of the board too. PrintBoard skips them because they carry
        // no Blocks component.
        LM.horizontalSmallBlocks = Dispenser("blocksH2", 2, true);
        LM.horizontalBigBlocks = Dispenser("blocksH3", 3, true);
        LM.verticalSmallBlocks = Dispenser("blocksV2", 2, false);
        LM.verticalBigBlocks = Dispenser("blocksV3", 3, false);
        HM.cursor = Make("cursor", board, 0, 0);
        HM.selectorSmall = Make("selectorSmall", board, 0, 0);
        HM.selectorBig = Make("selectorBig", board, 0, 0);

        // The top bar is at y 6.8, with pause on the left and back-to-levels on the right.
        LcM.UI_pause = Text("UI_pause", Button("GamePause", screen, -3, 6.8f), 0, 0);
        Button("LoadLevelSelectionFromGame", screen, 3, 6.8f);
        UIM.levelDifficulty = Text("levelDifficulty", screen, -2.5f, 5.5f);
        UIM.levelID = Text("levelID", screen, -0.5f, 5.5f);
        LcM.UI_move = Text("UI_move", screen, 1.5f, 5.5f);
        UIM.actMoves = Text("actMoves", screen, 3.5f, 5.5f);
        LcM.UI_target = new TextMeshPro[] { Text("UI_target0", screen, -3.5f, 4.5f) };
        UIM.targetMoves = Text("targetMoves", screen, -2.3f, 4.5f);
        LcM.UI_best = new TextMeshPro[] { Text("UI_best0", screen, -0.8f, 4.5f) };
        UIM.bestMoves = Text("bestMoves", screen, 0.4f, 4.5f);
        UIM.gameStars = new GameObject[3];
        for (int i = 0; i < 3; i++)
            UIM.gameStars[i] = Make("gameStar" + (i + 1), screen, 2 + 0.8f * i, 4.5f);

        // The bottom bar holds five buttons spaced 1.8 apart, from x -3.6 to 3.6.
        Button("GameLoadPrevBtn", screen, -3.6f, -6.8f);
        Transform hint = Button("StartHint", screen, -1.8f, -6.8f);
        UIM.hintBtn = hint.gameObject;
        // Hint, undo and restart also get sprites, kept so UIManager can reach both the object and
        // its sprite.
        UIM.hintBtnSprite = hint.gameObject.AddComponent<tk2dSprite>();
        UIM.hintsText = Text("hintsText", hint, 0, -0.3f);
        LcM.UI_hint = Text("UI_hint", hint, 0, 0.3f);
        Transform undo = Button("UndoMove", screen, 0, -6.8f);
        UIM.undoBtn = undo.gameObject;
        UIM.undoBtnSprite = undo.gameObject.AddComponent<tk2dSprite>();
        LcM.UI_undo = Text("UI_undo", undo, 0, 0);
        Transform restart = Button("GameRestartLevel", screen, 1.8f, -6.8f);
        UIM.restartBtn = restart.gameObject;
        UIM.restartBtnSprite = restart.gameObject.AddComponent<tk2dSprite>();
        LcM.UI_restart = Text("UI_restart", restart, 0, 0);
        Button("GameLoadNextBtn", screen, 3.6f, -6.8f);
    }

    BlocksDispenser Dispenser(string name, int length, bool rotation)
    {
        BlocksDispenser dispenser = Add<BlocksDispenser>(name, board);
        dispenser.GM = GM;
        // The pool's container is the dispenser itself, and the board is its gameParent.
        dispenser.containerParent = dispenser.transform;
        dispenser.gameParent = board;
        dispenser.blocks = new List<GameObject>();
        for (int i = 0; i < poolSize; i++)
            dispenser.blocks.Add(Block(name, "block", dispenser.transform, length, rotation).gameObject);
        return dispenser;
    }

    Blocks Block(string name, string tag, Transform parent, int length, bool rotation)
    {
        Blocks block = Add<Blocks>(name, parent);
        block.gameObject.tag = tag;
        block.length = length;
        block.rotation = rotation;
        BoxCollider box = block.gameObject.AddComponent<BoxCollider>();
        // The collider runs from the anchor over the whole length. A horizontal length-3 block has
        // half = 1.5, center (1.5, 0) and size 4.5 by 1.5, covering local x -0.75 to 3.75. A
        // vertical length-2 block has center (0, -0.75) and size 1.5 by 3.
        float half = (length - 1) * 1.5f / 2;
        box.center = rotation ? new Vector3(half, 0, 0) : new Vector3(0, -half, 0);
        box.size = rotation ? new Vector3(length * 1.5f, 1.5f, 1) : new Vector3(1.5f, length * 1.5f, 1);
        return block;
    }

    void BuildOptions()
    {
        Transform screen = (UIM.options = Screen("options")).transform;
        Transform sounds = Button("SoundsTrigger", screen, 0, 3);
        Transform music = Button("MusicTrigger", screen, 0, 1);
        RM.btnSounds = sounds.gameObject;
        RM.btnMusic = music.gameObject;
        LcM.UI_sounds = new TextMeshPro[3];
        LcM.UI_music = new TextMeshPro[3];
        // Each toggle holds three label texts at (-1, 0) and two state texts sharing the spot
        // (1.5, 0).
        for (int i = 0; i < 3; i++)
        {
            LcM.UI_sounds[i] = Text("UI_sounds" + i, sounds, -1, 0);
            LcM.UI_music[i] = Text("UI_music" + i, music, -1, 0);
        }
        UIM.soundTexts = new TextMeshPro[] { Text("soundTexts0", sounds, 1.5f, 0), Text("soundTexts1", sounds, 1.5f, 0) };
        UIM.musicTexts = new TextMeshPro[] { Text("musicTexts0", music, 1.5f, 0), Text("musicTexts1", music, 1.5f, 0) };
        Transform language = Button("LoadLanguageSelection", screen, 0, -1);
        RM.btnLanguage = language.gameObject;
        LcM.UI_language = Text("UI_language", language, 0, 0);
        // btnAbout is made without a collider or tk2dUIItem, so it cannot be tapped.
        RM.btnAbout = Make("btnAbout", screen, 0, -3);
        LcM.UI_about = Text("UI_about", RM.btnAbout.transform, 0, 0);
        Button("LoadMainMenu", screen, 3.5f, -6.5f);
    }

    void BuildLanguage()
    {
        Transform screen = (UIM.language = Screen("language")).transform;
        // Six buttons are spaced 1.5 apart, from y 4.5 down to -3. Each button's name is also its
        // handler.
        string[] handlers = { "LoadEN", "LoadDE", "LoadES", "LoadFR", "LoadIT", "LoadBrPT" };
        for (int i = 0; i < handlers.Length; i++)
            Button(handlers[i], screen, 0, 4.5f - 1.5f * i);
        Button("LoadOptions", screen, 3.5f, -6.5f);
    }

    void BuildInstructions()
    {
        Transform screen = (UIM.instructions = Screen("instructions")).transform;
        RM.aboutStuff = Make("aboutStuff", screen, 0, 1);
        // The second slot stays null until BuildGamePause fills it.
        LcM.UI_instructions = new TextMeshPro[] { Text("UI_instructions0", RM.aboutStuff.transform, 0, 0), null };
        Button("LoadGameScreen", screen, -2, -5);
        Button("LoadMainMenu", screen, 3.5f, -6.5f);
    }

    void BuildGameWon()
    {
        // The panel sits at z -6, in front of the background collider at z -5.
        Transform popup = (UIM.gameWon = Popup("gameWon", out UIM.gameWonBg)).transform;
        Transform panel = (UIM.gameWonPanel = Make("gameWonPanel", popup, 0, 0, -6)).transform;
        LcM.UI_levelWon = Text("UI_levelWon", panel, 0, 5);
        UIM.inactiveStars = new GameObject[3];
        UIM.activeStars = new GameObject[3];
        UIM.particles = new ParticleSystem[3];
        for (int i = 0; i < 3; i++)
        {
            UIM.inactiveStars[i] = Make("inactiveStar" + (i + 1), panel, -1.5f + 1.5f * i, 3.5f);
            UIM.activeStars[i] = Make("activeStar" + (i + 1), panel, -1.5f + 1.5f * i, 3.5f);
            UIM.activeStars[i].AddComponent<tk2dSprite>();
            UIM.activeStars[i].SetActive(false);
            // Each particle system shares its star's position.
            UIM.particles[i] = Add<ParticleSystem>("particles" + (i + 1), panel, -1.5f + 1.5f * i, 3.5f);
        }
        UIM.solvedIn_txt = Text("solvedIn_txt", panel, 0, 2);
        UIM.target_txt = Text("target_txt", panel, 0, 1.2f);
        UIM.best_txt = Text("best_txt", panel, 0, 0.4f);
        // The array is rebuilt with the main menu's label kept at index 0 and the popup's
        // GameToLevels label at index 1.
        LcM.UI_levels = new TextMeshPro[] { LcM.UI_levels[0], Text("UI_levels1", Button("GameToLevels", panel, -2.5f, -2), 0, 0) };
        LcM.UI_replay = Text("UI_replay", Button("GameReloadLevel", panel, 0, -2), 0, 0);
        LcM.UI_next = Text("UI_next", Button("GameLoadNextLevel", panel, 2.5f, -2), 0, 0);
        // The blocker sits at z -7 with a 12 by 16 collider and starts inactive.
        UIM.buttonsBlocker = Make("buttonsBlocker", popup, 0, 0, -7);
        UIM.buttonsBlocker.AddComponent<BoxCollider>().size = new Vector3(12, 16, 1);
        UIM.buttonsBlocker.SetActive(false);
    }

    void BuildGamePause()
    {
        Transform popup = (UIM.gamePause = Popup("gamePause", out UIM.gamePauseBg)).transform;
        Transform panel = (UIM.gamePausePanel = Make("gamePausePanel", popup, 0, 0, -6)).transform;
        LcM.UI_gamepaused = Text("UI_gamepaused", panel, 0, 5);
        Transform buttons = (UIM.gamePauseButtons = Make("gamePauseButtons", panel, 0, 0)).transform;
        Button("PauseShowInstructions", buttons, 0, 2);
        LcM.UI_mainmenu = Text("UI_mainmenu", Button("PauseToMenu", buttons, 0, 0), 0, 0);
        Button("PauseToInstructions", buttons, 0, -2);
        // The instructions text is placed at local x -11, to the side of the panel.
        UIM.gamePauseInstructionsText = Make("gamePauseInstructionsText", panel, -11, 0);
        LcM.UI_instructions[1] = Text("UI_instructions1", UIM.gamePauseInstructionsText.transform, 0, 0);
        Button("GameUnpause", panel, 0, -4.5f);
    }

    void BuildGameQuit()
    {
        Transform popup = (UIM.gameQuit = Popup("gameQuit", out UIM.gameQuitBg)).transform;
        Transform panel = (UIM.gameQuitPanel = Make("gameQuitPanel", popup, 0, 0, -6)).transform;
        LcM.UI_reallyQuit = Text("UI_reallyQuit", panel, 0, 2);
        LcM.UI_quit = Text("UI_quit", Button("GameQuitQuit", panel, -2, -1), 0, 0);
        Button("GameUnquit", panel, 2, -1);
    }

    GameObject Popup(string name, out GameObject background)
    {
        // A popup is a screen whose background carries a 12 by 16 collider.
        GameObject popup = Screen(name);
        background = Make(name + "Bg", popup.transform, 0, 0);
        BoxCollider box = background.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0, -5);
        box.size = new Vector3(12, 16, 1);
        return popup;
    }

    GameObject Screen(string name)
    {
        GameObject screen = Make(name, null, 0, 0);
        screens.Add(screen);
        return screen;
    }

    // a button of ButtonsManager, named after its handler unless a handler is given
    Transform Button(string name, Transform parent, float x, float y, string handler = null)
    {
        GameObject button = Make(name, parent, x, y);
        // The handler defaults to the button's name. The difficulty buttons pass
        // "LoadLevelSelection" instead.
        Item(button, BM.gameObject, handler ?? name);
        return button.transform;
    }

    void Item(GameObject button, GameObject target, string method)
    {
        // This 1.6 by 1 collider is what Host's tap ray must hit. Its enabled state is what Print
        // shows as [off].
        button.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1, 1);
        tk2dUIItem item = button.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
    }

    TextMeshPro Text(string name, Transform parent, float x, float y)
    {
        return Add<TextMeshPro>(name, parent, x, y);
    }

    T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        return Make(name, parent, x, y, z).AddComponent<T>();
    }

    GameObject Make(string name, Transform parent, float x, float y, float z = 0)
    {
        GameObject obj = new GameObject(name);
        // The parent is set before the position, so x, y and z are relative to the parent. A null
        // parent makes a root object.
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    static GameObject Find(GameObject screen, string name)
    {
        // The search is depth-first and checks each child's name before going into it. The
        // screen's own name is never compared, and null is returned when nothing matches.
        foreach (Transform child in screen.transform)
        {
            if (child.name == name)
                return child.gameObject;
            GameObject found = Find(child.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }
}
