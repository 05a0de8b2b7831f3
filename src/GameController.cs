/*
 * Runs one gameplay level. Awake reads the saved sound, vision, sensitivity and level settings,
 * turns on the matching level object, and sets its countdown and enemy count; Start then moves the
 * player to that level's spawn point. Each frame, Update redraws the enemy, score and ammo
 * readouts and runs down the timer. It starts at most one of the game-over or level-complete
 * coroutines, once time runs out or no enemies remain. UI buttons call the pause, resume, restart,
 * home and next methods, which toggle panels and Time.timeScale and write level progress to
 * PlayerPrefs before loading a scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameController : MonoBehaviour
{
    #region Variables
    /* number of ammo and health available */
    public AmmoText ammoInstance;
    public Text ammo;
    public Image ammoImage;
    public HealthText healthInstance;
    public Image healthImage;
    /* Private flags */
    private int oldAmmo = -512;
    private float oldHealth = -512;

    /* Panels and Flags */
    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public GameObject levelCompletePanel;
    public GameObject gamePlayPanel;
    public GameObject[] controlsSprites;
    public bool gameOver;
    public bool levelComplete;

    /* Levels */
    public int level;

    /* Mouse sesivity */
    public SmoothMouseLook smoothMouseLook;
    public Slider sensitivity;

    public GameObject player;
    public GameObject[] playerPositions;

    public Text enemyText;
    public Text levelText;
    public Text scoreText;

    /* Enemy remaining and total */
    public static int enemyRemaining;
    public static int score;
    /// <summary>
    /// Enemy count at level start, kept so the readout can show remaining over total.
    /// </summary>
    int total;

    /* Scene Levels */
    public GameObject[] levels;

    /* Audio Lisener*/
    public AudioListener listner;

    /* Timer variables */
    float timerFloat;
    int timer;
    public Text countDownText;

    public DeferredNightVisionEffect nightVision;
    public Material day;
    public Material night;
    public GameObject direcLight;
    public GameObject dayTick;
    public GameObject nightTick;

    #endregion

    #region OnEnable
    /// <summary>
    /// Resets the sentinels so a re-enabled controller redraws the ammo readout on its next Update.
    /// </summary>
    void OnEnable()
    {
        /* Private flags */
        oldAmmo = -512;
        oldHealth = -512;
    }
    #endregion

    #region Awake
    void Awake()
    {
        Application.runInBackground = true;
        ConsoliAds.Instance.HideBanner();

        // Unity's object test also counts a destroyed component as missing. This lookup must run
        // before vision(), which uses nightVision.
        if (!nightVision)
            nightVision = Camera.main.transform.gameObject.GetComponent<DeferredNightVisionEffect>();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Only a saved value of exactly 1 enables audio; a missing key reads as 0 and leaves the
        // listener off.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            listner.enabled = true;
        }
        else
        {
            listner.enabled = false;
        }

        // Any nonzero saved mode selects night; vision also writes the choice back to PlayerPrefs.
        if (PlayerPrefs.GetInt("VisionMode") == 0)
        {
            vision(0);
        }
        else
        {
            vision(1);
        }

        // A missing key reads as 0.
        sensitivity.value = PlayerPrefs.GetFloat("Sensitivity");

        level = PlayerPrefs.GetInt("CurrentLevel");

        // Level n enables levels[n-1] and sets its time limit and enemy count, e.g. level 3 gives
        // 40 seconds and 4 enemies. A level outside 1 to 20 matches no case, so timerFloat stays 0
        // and enemyRemaining keeps its earlier static value.
        switch (level)
        {
            case 1:
                timerFloat = 15f;
                enemyRemaining = 2;
                levels[0].SetActive(true);
                break;
            case 2:
                timerFloat = 30f;
                enemyRemaining = 3;
                levels[1].SetActive(true);
                break;
            case 3:
                timerFloat = 40.0f;
                enemyRemaining = 4;
                levels[2].SetActive(true);
                break;
            case 4:
                timerFloat = 60.0f;
                enemyRemaining = 5;
                levels[3].SetActive(true);
                break;
            case 5:
                timerFloat = 90.0f;
                enemyRemaining = 6;
                levels[4].SetActive(true);
                break;
            case 6:
                timerFloat = 105.0f;
                enemyRemaining = 7;
                levels[5].SetActive(true);
                break;
            case 7:
                timerFloat = 120.0f;
                enemyRemaining = 8;
                levels[6].SetActive(true);
                break;
            case 8:
                timerFloat = 150.0f;
                enemyRemaining = 9;
                levels[7].SetActive(true);
                break;
            case 9:
                timerFloat = 165.0f;
                enemyRemaining = 10;
                levels[8].SetActive(true);
                break;
            case 10:
                timerFloat = 180.0f;
                enemyRemaining = 11;
                levels[9].SetActive(true);
                break;
            case 11:
                timerFloat = 210.0f;
                enemyRemaining = 12;
                levels[10].SetActive(true);
                break;
            case 12:
                timerFloat = 240.0f;
                enemyRemaining = 13;
                levels[11].SetActive(true);
                break;
            case 13:
                timerFloat = 240.0f;
                enemyRemaining = 14;
                levels[12].SetActive(true);
                break;
            case 14:
                timerFloat = 270.0f;
                enemyRemaining = 15;
                levels[13].SetActive(true);
                break;
            case 15:
                timerFloat = 300.0f;
                enemyRemaining = 16;
                levels[14].SetActive(true);
                break;
            case 16:
                timerFloat = 330.0f;
                enemyRemaining = 17;
                levels[15].SetActive(true);
                break;
            case 17:
                timerFloat = 330.0f;
                enemyRemaining = 18;
                levels[16].SetActive(true);
                break;
            case 18:
                timerFloat = 345.0f;
                enemyRemaining = 19;
                levels[17].SetActive(true);
                break;
            case 19:
                timerFloat = 345.0f;
                enemyRemaining = 19;
                levels[18].SetActive(true);
                break;
            case 20:
                timerFloat = 360f;
                enemyRemaining = 20;
                levels[19].SetActive(true);
                break;
        }
        // Taken after the switch so it matches the count the level starts with.
        total = enemyRemaining;
    }
    #endregion


    #region lvlShow
    void lvlShow()
    {
        // Appends to the label's existing text, so each call adds another "/level" suffix; Start
        // schedules it once.
        levelText.text = levelText.text + "/" + level;
    }
    #endregion

    #region vision
    /// <summary>
    /// Switches between day (0) and night (any other value): it stores the mode, toggles the night
    /// vision effect, swaps the skybox material, shows the directional light only by day and marks
    /// the matching tick object.
    /// </summary>
    public void vision(int vis)
    {
        if (vis == 0)
        {
            PlayerPrefs.SetInt("VisionMode", 0);
            nightVision.enabled = false;
            RenderSettings.skybox = day;
            direcLight.SetActive(true);
            dayTick.SetActive(true);
            nightTick.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("VisionMode", 1);
            nightVision.enabled = true;
            RenderSettings.skybox = night;
            direcLight.SetActive(false);
            dayTick.SetActive(false);
            nightTick.SetActive(true);
        }
    }
    #endregion

    #region Start
    void Start()
    {
        // Delayed by 0.75 seconds of scaled time.
        Invoke("lvlShow", 0.75f);
        // Spawn points are indexed from 0, so level 1 uses playerPositions[0].
        player.transform.position = playerPositions[level - 1].transform.position;
    }
    #endregion

    #region Update
    void Update()
    {
        // Fetched again whenever the reference is missing; Unity's null test also treats a
        // destroyed component as missing.
        if (!nightVision)
            nightVision = Camera.main.transform.gameObject.GetComponent<DeferredNightVisionEffect>();

        enemyText.text = string.Empty + enemyRemaining + "/" + total;
        scoreText.text = string.Empty + score;

        /* Ammo updates */
        if (ammoInstance.ammoGui != oldAmmo)
        {
            if (ammoInstance.showMags == true)
            {
                ammo.text = string.Empty + ammoInstance.ammoGui.ToString() + "/" + ammoInstance.ammoGui2.ToString();
                // The float cast avoids integer division: 12 of 30 rounds gives 0.4 rather than 0.
                ammoImage.fillAmount = (float)ammoInstance.ammoGui / ammoInstance.ammoGui2;
            }
            // Recorded even when showMags is false, so that value is not redrawn later unless the
            // count changes again.
            oldAmmo = ammoInstance.ammoGui;
        }

        /* Timer updates */
        if (!levelComplete && !gameOver && !pausePanel.activeInHierarchy)
        {
            timerFloat -= Time.deltaTime;
            timer = Mathf.FloorToInt(timerFloat);
            // E.g. 95.4 seconds gives 1 minute and 35 seconds, shown as 01:35.
            int minutes = (int)(timerFloat / 60f);
            int seconds = (int)(timerFloat % 60.0f);
            countDownText.text = String.Format("{0:00}:{1:00}", minutes, seconds);
        }
        /* Check if the time reaches zero to make game over */
        if (timer <= 0 && !gameOver && !levelComplete)
        {
            timer = 0;
            gameOver = true;
            StartCoroutine(gameIsOver());
        }

        /* check if the game is completed */
        if (enemyRemaining <= 0 && !levelComplete && !gameOver)
        {
            levelComplete = true;
            StartCoroutine(complete());
        }

        // Escape toggles pause only while the level is still running.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!levelComplete && !gameOver)
            {
                if (pausePanel.activeInHierarchy)
                    resume();
                else
                    pause();
            }
        }
    }
    #endregion


    #region gameIsOver
    /* Executes when game is over */
    IEnumerator gameIsOver()
    {
        // Hides the controls, waits, shows the game-over panel and ads, then freezes time.
        // timeScale is zeroed last because WaitForSeconds runs on scaled time and would never
        // finish at 0.
        gamePlayControlSprites(false);
        gamePlayPanel.SetActive(false);
        yield return new WaitForSeconds(0.35f);
        gameOverPanel.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        ConsoliAds.Instance.ShowInterstitial(2);
        ConsoliAds.Instance.ShowBanner(0);
        Time.timeScale = 0f;
    }
    #endregion

    #region complete
    /* Executes when game completes */
    IEnumerator complete()
    {
        // Same sequence as gameIsOver, but it shows the level-complete panel.
        gamePlayControlSprites(false);
        gamePlayPanel.SetActive(false);
        yield return new WaitForSeconds(0.35f);
        levelCompletePanel.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        ConsoliAds.Instance.ShowBanner(0);
        ConsoliAds.Instance.ShowInterstitial(2);
        Time.timeScale = 0f;
    }

    #endregion

    #region gamePlayControlSprites
    /// <summary>
    /// Shows or hides every control sprite; an empty array does nothing.
    /// </summary>
    public void gamePlayControlSprites(bool flag)
    {
        if (flag)
        {
            for (int i = 0; i < controlsSprites.Length; i++)
            {
                controlsSprites[i].SetActive(true);
            }
        }
        else {
            for (int i = 0; i < controlsSprites.Length; i++)
            {
                controlsSprites[i].SetActive(false);
            }
        }
    }
    #endregion

    #region setSensitivity
    /* set Mouse senstivity */
    public void setSensitivity()
    {
        // Saves the slider value for the next Awake and applies it to the mouse look's smoothing
        // speed.
        PlayerPrefs.SetFloat("Sensitivity", sensitivity.value);
        smoothMouseLook.smoothSpeed = sensitivity.value;
    }
    #endregion

    #region pause
    public void pause()
    {
        ConsoliAds.Instance.ShowBanner(0);
        ConsoliAds.Instance.ShowInterstitial(0);
        // A timeScale of 0 makes Time.deltaTime 0, which also halts the countdown.
        Time.timeScale = 0f;
        gamePlayPanel.SetActive(false);
        gamePlayControlSprites(false);
        pausePanel.SetActive(true);
    }
    #endregion

    #region resume
    public void resume()
    {
        // Restores normal time before showing the gameplay UI again.
        Time.timeScale = 1f;
        gamePlayPanel.SetActive(true);
        gamePlayControlSprites(true);
        pausePanel.SetActive(false);
        ConsoliAds.Instance.HideBanner();
    }
    #endregion

    #region restart
    public void restart()
    {
        // timeScale is global and survives scene loads, so it is reset to 1 before reloading;
        // otherwise the new scene would start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene("GamePlay");
    }
    #endregion

    #region home
    public void home()
    {
        // Same reset as restart, done before loading the menu.
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
    #endregion

    #region homeLevelComplete
    public void homeLevelComplete()
    {
        Time.timeScale = 1f;
        // Advances only the Level key, wrapping from 21 back to 1, e.g. 20 becomes 21 and is then
        // stored as 1; CurrentLevel is left unchanged.
        PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
        if (PlayerPrefs.GetInt("Level") >= 21)
        {
            PlayerPrefs.SetInt("Level", 1);
        }

        SceneManager.LoadScene("MainMenu");
    }
    #endregion

    #region next
    public void next()
    {
        Time.timeScale = 1f;
        // Advances both Level and CurrentLevel, each wrapping to 1 when it reaches 21; Awake reads
        // CurrentLevel when GamePlay reloads.
        PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
        if (PlayerPrefs.GetInt("Level") >= 21)
        {
            PlayerPrefs.SetInt("Level", 1);
        }
        if (PlayerPrefs.GetInt("CurrentLevel") >= 21)
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }
        SceneManager.LoadScene("GamePlay");
    }
    #endregion
}
