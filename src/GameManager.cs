/*
 * Runs the game's flow of menus, rounds, score targets, music and difficulty. Start wires the UI
 * Toolkit buttons to handlers, keeps the first instance across scene loads and freezes time on the
 * main menu. Each frame Update copies the player's level value, converts upgrade points into
 * player speed and gun fire rate, refreshes labels, mute and volume, then calls LevelChange and
 * PauseGame. The player's levelCheck drives the sequence: a whole number N means round N waits for
 * its start button, StartRound turns it into N.1, and reaching 100 × N × difficulty points ends
 * the round. Rounds 1 to 4 load the next scene; round 5 shows the end screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class GameManager : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// score counts the current round only and is reset to 0 at every level change; totalPoints
    /// keeps growing across rounds and is shown on the end screen; upgradePoints is spent by the
    /// upgrade check in Update.
    /// </summary>
    public int score;
    public int totalPoints = 0;
    public int upgradePoints;
    /// <summary>
    /// Copy of player.levelCheck, refreshed near the end of each Update.
    /// </summary>
    public float levelCheck;
    [SerializeField]
    private bool isSettingsActive;
    [SerializeField]
    private bool isPaused;
    [SerializeField]
    private bool isLevelStarted;
    [SerializeField]
    private bool isLevel01Active;
    [SerializeField]
    private bool isLevel02Active;
    [SerializeField]
    private bool isLevel03Active;
    [SerializeField]
    private bool isLevel04Active;
    [SerializeField]
    private bool isLevel05Active;
    [SerializeField]
    private bool isMuted;
    [SerializeField]
    private bool startMusic;
    [SerializeField]
    private bool isGameOver;
    /// <summary>
    /// Multiplies round targets, upgrade cost and enemy rewards and penalties. It is set to 1 at
    /// Start and when quitting from pause, and rises by 1 each time the player leaves the end
    /// screen.
    /// </summary>
    public int difficulty;
    /// <summary>
    /// Holds the first GameManager; Start destroys any later one that finds this already set.
    /// </summary>
    public static GameManager instance;
    public Player player;

    #region UI
    private VisualElement mainMenu;
    private VisualElement settingsMenu;
    private VisualElement pauseMenu;
    private VisualElement startRoundMenu;
    private VisualElement gameUI;
    private VisualElement endGameUI;

    private Button startButton;
    private Button settingsButton;
    private Button mainMenuSettingsMenuBackButton;
    private Button pauseMenuSettingsButton;
    private Button pauseMenuSettingsBackButton;
    private Button startRoundButton;
    private Button mainMenuButton;
    private Button pauseMainMenuButton;

    private Label scoreText;
    private Label totalpointsText;
    private Label difficultyText;

    private Slider volume;
    private Toggle mute;
    #endregion

    private AudioSource audioSource;
    public AudioClip[] audioclips;

    public bool isGameActive;
    public bool isMainMenuActive;
    private Gun gun;
    private TimedSpawner spawner;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        gun = GameObject.Find("Gun").GetComponent<Gun>();

        #region UI
        var mainMenuDocument = GameObject.Find("MainMenuUI").GetComponent<UIDocument>();
        var settingsMenuDocument = GameObject.Find("SettingsMenuUI").GetComponent<UIDocument>();
        var pauseMenuDocument = GameObject.Find("PauseMenuUI").GetComponent<UIDocument>();
        var startRoundDocument = GameObject.Find("StartRoundUI").GetComponent<UIDocument>();
        var inGameDocument = GameObject.Find("InGameUI").GetComponent<UIDocument>();
        var endGameDocument = GameObject.Find("EndGameUI").GetComponent<UIDocument>();

        var mainMenuRoot = mainMenuDocument.rootVisualElement;
        var settingsMenuRoot = settingsMenuDocument.rootVisualElement;
        var pauseMenuRoot = pauseMenuDocument.rootVisualElement;
        var startRoundRoot = startRoundDocument.rootVisualElement;
        var inGameRoot = inGameDocument.rootVisualElement;
        var endGameRoot = endGameDocument.rootVisualElement;

        mainMenu = mainMenuRoot.Q<VisualElement>("MainMenu");
        settingsMenu = settingsMenuRoot.Q<VisualElement>("SettingsMenu");
        pauseMenu = pauseMenuRoot.Q<VisualElement>("PauseMenu");
        startRoundMenu = startRoundRoot.Q<VisualElement>("StartRoundMenu");
        gameUI = inGameRoot.Q<VisualElement>("GameUI");
        endGameUI = endGameRoot.Q<VisualElement>("EndGameScreen");

        startButton = mainMenuRoot.Q<Button>("StartGameButton");
        settingsButton = mainMenuRoot.Q<Button>("SettingsButton");
        mainMenuSettingsMenuBackButton = settingsMenuRoot.Q<Button>("SettingsMenuBackButton");
        pauseMenuSettingsButton = pauseMenuRoot.Q<Button>("PauseMenuSettingsButton");
        pauseMainMenuButton = pauseMenuRoot.Q<Button>("PauseMainMenuButton");

        pauseMenuSettingsBackButton = settingsMenuRoot.Q<Button>("PauseMenuSettingsBackButton");
        startRoundButton = startRoundRoot.Q<Button>("StartRoundButton");
        mainMenuButton = endGameRoot.Q<Button>("MainMenuButton");

        scoreText = inGameRoot.Q<Label>("ScoreText");
        totalpointsText = endGameRoot.Q<Label>("PointsText");
        difficultyText = pauseMenuRoot.Q<Label>("DifficultyText");

        volume = settingsMenuRoot.Q<Slider>("VolumeSlider");
        mute = settingsMenuRoot.Q<Toggle>("ToggleMute");

        startButton.clicked += StartGame;
        settingsButton.clicked += SettingsMenu;
        mainMenuSettingsMenuBackButton.clicked += SettingsMenu;
        pauseMenuSettingsButton.clicked += PauseMenuSettingsButton;
        pauseMainMenuButton.clicked += BacktoMainMenu;
        pauseMenuSettingsBackButton.clicked += PauseMenuSettingsButton;

        startRoundButton.clicked += StartRound;
        mainMenuButton.clicked += BacktoMainMenu;
        #endregion

        audioSource = GameObject.Find("GameAudio").GetComponent<AudioSource>();

        // Button handlers are wired above before this check, so a duplicate still looks up its UI
        // before it is destroyed.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(gameObject);

        pauseMenu.visible = false;
        startRoundMenu.visible = false;
        pauseMenuSettingsBackButton.visible = false;
        endGameUI.visible = false;
        gameUI.visible = false;

        isMainMenuActive = true;
        isGameActive = false;
        // With time scale 0, deltaTime-based movement and physics stop until StartRound sets it to
        // 1, while UI buttons still respond.
        Time.timeScale = 0;
        // audioclips needs at least seven entries, since indices 0 to 6 are all played somewhere
        // in this class.
        audioSource.clip = audioclips[4];
        audioSource.Play();
        difficulty = 1;
    }

    // Update is called once per frame
    void Update()
    {
        difficultyText.text = "Difficulty: " + difficulty;

        // Holding L adds 10 to score and total points on every frame it is held.
        if (Input.GetKey(KeyCode.L))
        {
            score += 10;
            totalPoints += 10;
        }

        // Upgrade cost scales with difficulty. At difficulty 2, every 200 * 2 = 400 upgrade points
        // add 0.2 speed and 1 fire rate, then the count resets to 0. Fire rate stops at 100.
        if (upgradePoints >=  200 * difficulty && gun.fireRate < 100)
        {
            player.movementSpeed += 0.2f;
            gun.fireRate += 1;
            upgradePoints = 0;
        }

        if (upgradePoints >= 200 * difficulty && gun.fireRate < 100)
        {
            player.movementSpeed += 0.2f;
            gun.fireRate += 1;
            upgradePoints = 0;
        }

        // Enemy penalties can push score below zero; it is clamped here before LevelChange
        // compares it with the round target.
        if (score <= 0)
        {
            score = 0;
        }
        if (mute.value == true)
        {
            audioSource.mute = true;
        }
        else
        {
            audioSource.mute = false;
        }
        // Plays clip 6 once, without looping, when a round's target is reached. Example: at
        // difficulty 2 in round 3, score must reach 600 while levelCheck is 3.1. levelCheck here
        // still holds last frame's copy, since it is refreshed further down. LevelChange later in
        // the same Update resets score to 0, so each check matches on a single frame.
        if (score >= 100 * difficulty && levelCheck >= 1f && levelCheck <= 1.1f)
        {
            audioSource.clip = audioclips[6];
            audioSource.Play();
            audioSource.loop = false;
        }
        if (score >= 200 * difficulty && levelCheck == 2.1f)
        {
            audioSource.clip = audioclips[6];
            audioSource.Play();
            audioSource.loop = false;
        }
        if (score >= 300 * difficulty && levelCheck == 3.1f)
        {
            audioSource.clip = audioclips[6];
            audioSource.Play();
            audioSource.loop = false;
        }
        if (score >= 400 * difficulty && levelCheck == 4.1f)
        {
            audioSource.clip = audioclips[6];
            audioSource.Play();
            audioSource.loop = false;
        }
        if (score >= 500 * difficulty && levelCheck == 5.1f)
        {
            audioSource.clip = audioclips[6];
            audioSource.Play();
            audioSource.loop = false;
        }

        // The settings slider overrides the volume every frame.
        audioSource.volume = volume.value;

        levelCheck = player.levelCheck;
        scoreText.text = "Score: " + score;
        totalpointsText.text = "Total Point: " + totalPoints;


        // LevelChange runs before PauseGame, so a round that ends on the same frame P is pressed
        // has already cleared isLevelStarted and cannot be paused.
        LevelChange();
        PauseGame();

        // startMusic is set by BacktoMainMenu, so the menu clip restarts once after returning and
        // the flag is cleared to avoid restarting it every frame.
        if (isMainMenuActive == false)
        {
            mainMenuSettingsMenuBackButton.visible = false;
        }
        else if(isMainMenuActive == true && startMusic == true)
        {
            mainMenuSettingsMenuBackButton.visible = true;
            audioSource.clip = audioclips[4];
            audioSource.Play();
            startMusic = false;
        }
        // The pause-menu settings back button is shown only while the settings panel is open from
        // pause.
        if (isPaused == true && isSettingsActive == true)
        {
            pauseMenuSettingsBackButton.visible = true;
        }
        else if (isPaused == true && isSettingsActive == false)
        {
            pauseMenuSettingsBackButton.visible = false;
        }
        // LevelChange sets whole values 2 to 5. While the value stays whole, the start-round
        // prompt is shown every frame with that round's label; StartRound changes it to N.1, which
        // stops this. Round 1's prompt comes from StartGame instead.
        if (player.levelCheck == 2)
        {
            startRoundMenu.visible = true;
            startRoundButton.text = "Round 2";
        }
        if (player.levelCheck == 3)
        {
            startRoundMenu.visible = true;
            startRoundButton.text = "Round 3";
        }
        if (player.levelCheck == 4)
        {
            startRoundMenu.visible=true;
            startRoundButton.text = "Round 4";
        }
        if (player.levelCheck == 5)
        {
            startRoundMenu.visible = true;
            startRoundButton.text = "Round 5";
        }
    }

    /// <summary>
    /// Time stays frozen here; only StartRound sets the time scale back to 1.
    /// </summary>
    public void StartGame()
    {
        mainMenu.visible = false;
        settingsMenu.visible = false;
        startRoundMenu.visible = true;
        startRoundButton.text = "Round 1";
        isMainMenuActive = false;
    }

    /// <summary>
    /// Turns the player's whole level N into N.1, marks that level active for LevelChange and loops
    /// its music. Rounds 1 to 4 use clips 0 to 3 and round 5 uses clip 5. Because each branch moves
    /// the value off a whole number, no later branch in the same call matches.
    /// </summary>
    public void StartRound()
    {
        startRoundMenu.visible = false;
        gameUI.visible = true;
        isGameActive = true;
        isLevelStarted = true;
        Time.timeScale = 1;
        if (player.levelCheck == 1)
        {
            player.levelCheck = 1.1f;
            isLevel01Active = true;
            audioSource.clip = audioclips[0];
            audioSource.Play();
            audioSource.loop = true;
        }
        if (player.levelCheck == 2)
        {
            player.levelCheck = 2.1f;
            isLevel02Active = true;
            audioSource.clip = audioclips[1];
            audioSource.Play();
            audioSource.loop = true;
        }
        if (player.levelCheck == 3)
        {
            player.levelCheck = 3.1f;
            isLevel03Active = true;
            audioSource.clip = audioclips[2];
            audioSource.Play();
            audioSource.loop = true;
        }
        if (player.levelCheck == 4)
        {
            player.levelCheck = 4.1f;
            isLevel04Active = true;
            audioSource.clip = audioclips[3];
            audioSource.Play();
            audioSource.loop = true;
        }
        if (player.levelCheck == 5)
        {
            player.levelCheck = 5.1f;
            isLevel05Active = true;
            audioSource.clip = audioclips[5];
            audioSource.Play();
            audioSource.loop = true;
        }
    }
    /// <summary>
    /// Toggles between the main menu and the settings panel, and does nothing unless the main menu
    /// is active. Both the settings button and the settings back button call it.
    /// </summary>
    public void SettingsMenu()
    {
        if (isSettingsActive == false && isMainMenuActive == true)
        {
            settingsMenu.visible = true;
            mainMenu.visible = false;
            isSettingsActive = true;
            mainMenuSettingsMenuBackButton.visible = true;
        }
        else if(isSettingsActive == true && isMainMenuActive == true)
        {
            settingsMenu.visible = false;
            mainMenu.visible = true;
            isSettingsActive = false;
            mainMenuSettingsMenuBackButton.visible = true;
        }
    }

    /// <summary>
    /// Leaving from the end screen raises difficulty by one for the next run. Leaving from pause
    /// resets it to 1 and drops the unfinished round's score and flags. Both reload scene 0 with
    /// time frozen.
    /// </summary>
    public void BacktoMainMenu()
    {
        
        if (isGameOver == true)
        {
            // Time scale is already 0 here, set by LevelChange when round 5 ended; resetting
            // levelCheck to 1 lets StartGame and StartRound begin again at round 1.
            player.levelCheck = 1;
            mainMenu.visible = true;
            endGameUI.visible = false;
            isMainMenuActive = true;
            startMusic = true;
            SceneManager.LoadSceneAsync(0);
            difficulty++;
            isGameOver = false;
            score = 0;
        }
        else
        {
            // Clearing every level flag stops LevelChange from acting on a round left unfinished
            // when the player quits from pause.
            player.levelCheck = 1;
            mainMenu.visible = true;
            pauseMenu.visible = false;
            isMainMenuActive = true;
            startMusic = true;
            isPaused = false;
            isLevelStarted = false;
            isLevel01Active = false;
            isLevel02Active = false;
            isLevel03Active = false;
            isLevel04Active = false;
            isLevel05Active = false;
            score = 0;
            Time.timeScale = 0;
            SceneManager.LoadSceneAsync(0);
            difficulty=1;
        }
    }

    /// <summary>
    /// Pressing P pauses only after a round has started and while settings are closed. Pausing
    /// clears isGameActive, which stops enemies, waypoint followers and guns, but Time.timeScale
    /// stays at 1.
    /// </summary>
    public void PauseGame()
    {
        if (Input.GetKeyDown(KeyCode.P) && isPaused == false && isMainMenuActive == false && isSettingsActive == false && isLevelStarted == true)
        {
            pauseMenu.visible = true;
            isPaused = true;
            gameUI.visible = false;
            isGameActive = false;
        }
        else if (Input.GetKeyDown(KeyCode.P) && isPaused == true && isSettingsActive == false && isLevelStarted == true)
        {
            pauseMenu.visible = false;
            isPaused = false;
            gameUI.visible = true;
            isGameActive = true;   
        }
    }

    /// <summary>
    /// Shared by the pause-menu settings button and the settings back button; each call flips
    /// between the pause menu and the settings panel.
    /// </summary>
    public void PauseMenuSettingsButton()
    {
        if (isSettingsActive == false)
        {
            settingsMenu.visible = true;
            pauseMenu.visible = false;
            isSettingsActive = true;
        }
        
        else
        {
            settingsMenu.visible = false;
            pauseMenu.visible = true;
            isSettingsActive = false;
        }
    }

    /// <summary>
    /// Round N ends when score reaches 100 × N × difficulty; for example, round 3 at difficulty 2
    /// needs 600. Rounds 1 to 4 load the scene with build index N, freeze time and set the player's
    /// level to N + 1, which Update then shows as the next start prompt. Score returns to 0 and the
    /// round's flag is cleared, so the check cannot fire again.
    /// </summary>
    public void LevelChange()
    {
        if (score >= 100 * difficulty && isLevel01Active == true)
        {
            SceneManager.LoadSceneAsync(1);
            Time.timeScale = 0;
            player.levelCheck = 2;
            isLevel01Active = false;
            isLevelStarted = false;
            isGameActive = false;
            score = 0;
        }
        if (score >= 200 * difficulty && isLevel02Active == true)
        {
            SceneManager.LoadSceneAsync(2);
            Time.timeScale = 0;
            player.levelCheck = 3;
            isLevel02Active = false;
            isLevelStarted = false;
            isGameActive = false;
            score = 0;
        }
        if (score >= 300 * difficulty && isLevel03Active == true)
        {
            SceneManager.LoadSceneAsync(3);
            Time.timeScale = 0;
            player.levelCheck = 4;
            isLevel03Active = false;
            isLevelStarted = false;
            isGameActive = false;
            score = 0;
        }
        if (score >= 400 * difficulty && isLevel04Active == true)
        {
            SceneManager.LoadSceneAsync(4);
            Time.timeScale = 0;
            player.levelCheck = 5;
            isLevel04Active = false;
            isLevelStarted = false;
            isGameActive = false;
            score = 0;

        }
        // The last round loads no scene; the end screen's button calls BacktoMainMenu, which
        // reloads scene 0 and raises difficulty.
        if (score >= 500 * difficulty && isLevel05Active == true)
        {
            Time.timeScale = 0;
            isLevel05Active = false;
            endGameUI.visible = true;
            isLevelStarted = false;
            isGameActive = false;
            score = 0;
            isGameOver = true;
        }
    }
}
