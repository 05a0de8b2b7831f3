/*
 * Drives the scenes as the console does, through Example.Open and Example.Do, then reads the
 * results back through GameObject.Find, component fields, PlayerPrefs and the captured console
 * output. PlayerPrefs, Time.timeScale, Application.ended, the loaded scene and the UI culture are
 * static, so the constructor resets them before each test and the assembly attribute keeps tests
 * from running in parallel. Time moves only by frames: Open runs one, each acting command one
 * more, and wait runs seconds × 30.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// PlayerPrefs, the scene and time are shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this writer holds only the current test's console
    /// lines.
    /// </summary>
    readonly StringWriter output = new();

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Application.ended = false;
        // With the invariant UI culture, MultiLanguage reports English, so labels don't follow the
        // machine's language.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        System.Console.SetOut(output);
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Example.Do(command);
    }

    /// <summary>
    /// Find already gives null for hidden or dead objects, and Object's bool conversion turns that
    /// into false.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name);
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    static MenuSelection Menu => GameObject.Find("MenuSelection").GetComponent<MenuSelection>();
    static GameController Game => GameObject.Find("GameController").GetComponent<GameController>();

    static void Level(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetInt("Sound", 1);
        Example.Open("GamePlay");
    }

    [Fact]
    public void MenuFirstAndLaterLaunches()
    {
        Example.Open("MainMenu");
        // A first launch with empty prefs stores level 1, 1000 cash, sensitivity 0.35 and sound
        // on.
        Assert.Equal((1, 1000, 0.35f, 1), (Pref("Level"), Pref("Cash"), PlayerPrefs.GetFloat("Sensitivity"), Pref("Sound")));
        Assert.Equal("1000", Text("Cash"));
        PlayerPrefs.SetInt("Level", 3);
        PlayerPrefs.SetInt("WeaponTwo", 1);
        PlayerPrefs.SetInt("Sound", 0);
        Example.Open("MainMenu");
        // With Level 3, Lock1 to Lock3 are hidden and Lock4 still shows.
        Assert.Equal(new[] { false, false, false, true }, Menu.locks.Take(4).Select(l => l.activeSelf));
        Assert.Equal(new[] { true, false, true, true }, Menu.buyBtns.Select(b => b.activeSelf));
        Assert.Equal((1000, true), (Pref("Cash"), Active("SoundOff")));
        PlayerPrefs.SetInt("Cash", 1234);
        Do("wait 2");
        Assert.Equal("1234", Text("Cash"));
        PlayerPrefs.DeleteAll();
        Example.Open("Menu");
        // Sound off saved from the other menu survives MainMenu's first-launch defaults, which
        // fill in the rest.
        Do("tap setSound 0");
        Example.Open("MainMenu");
        Assert.Equal((1, 1000, 0.35f, 0), (Pref("Level"), Pref("Cash"), PlayerPrefs.GetFloat("Sensitivity"), Pref("Sound")));
    }

    [Fact]
    public void MenuPathIntoLevel()
    {
        Example.Open("MainMenu");
        // goBack returns one step: from a level choice to LevelSelection with Models hidden, and
        // from weapons, after loadLevel, to WeaponSelection with Models shown.
        Do("tap play", "tap selectLevel 2", "tap goBack");
        Assert.Equal((true, false), (Active("LevelSelection"), Active("Models")));
        Do("tap selectLevel 2", "tap loadLevel", "tap goBack");
        Assert.Equal((true, true), (Active("WeaponSelection"), Active("Models")));
        // 3.8 s is 114 frames: Loading shows but the scene is still MainMenu; 0.2 s more (6
        // frames) and GamePlay has loaded with the chosen level, mode and vision.
        Do("tap loadLevel", "tap selectMode 1", "tap selectEnvirnment 1", "wait 3.8");
        Assert.Equal(("MainMenu", true), (Engine.scene, Active("Loading")));
        Do("wait 0.2");
        Assert.Equal(("GamePlay", 2, 1, 1), (Engine.scene, Pref("CurrentLevel"), Pref("Mode"), Pref("VisionMode")));
    }

    [Fact]
    public void ChooseWeaponAndLackCash()
    {
        Example.Open("MainMenu");
        Do("tap weaponSelected 1", "tap buyWeapon 1");
        // weaponSelected 1 stores CurrentWeapon 3 and hides Select1 while Select0 shows.
        Assert.Equal((3, false, true), (Pref("CurrentWeapon"), Menu.selectBtns[1].activeSelf, Menu.selectBtns[0].activeSelf));
        // Buying weapon 1 with 1000 cash changes nothing but showing LessCash.
        Assert.Equal((1000, true, true), (Pref("Cash"), Active("LessCash"), Menu.buyBtns[0].activeSelf));
        Do("tap hideLessCash");
        Assert.False(Active("LessCash"));
    }

    [Theory]
    [InlineData(1, 2000)]
    [InlineData(2, 3000)]
    [InlineData(3, 5000)]
    [InlineData(4, 7500)]
    public void WeaponSellsAtItsPriceAndNotBelow(int weapon, int price)
    {
        Example.Open("MainMenu");
        // One below the price is refused with cash and the Buy button unchanged; exactly the
        // price, e.g. 5000 for weapon 3, buys it and leaves 0.
        PlayerPrefs.SetInt("Cash", price - 1);
        Do("tap buyWeapon " + weapon);
        Assert.Equal((price - 1, true), (Pref("Cash"), Menu.buyBtns[weapon - 1].activeSelf));
        PlayerPrefs.SetInt("Cash", price);
        Do("tap hideLessCash", "tap buyWeapon " + weapon);
        Assert.Equal((0, false, false, "0"), (Pref("Cash"), Menu.buyBtns[weapon - 1].activeSelf, Active("LessCash"), Text("Cash")));
    }

    [Fact]
    public void WeaponPreviewShowsTheBandsModelTurning()
    {
        Example.Open("MainMenu");
        Do("tap play", "tap selectLevel 1");
        var list = GameObject.Find("WeaponList").GetComponent<SelectModel>();
        Assert.Equal(new[] { true, false, false, false, false }, list.models.Select(m => m.activeSelf));
        // At y 400 the fourth model (index 3) is the one shown, turned to 30 degrees about y
        // within 0.001.
        Do("scroll 400", "wait 1");
        Assert.Equal(new[] { false, false, false, true, false }, list.models.Select(m => m.activeSelf));
        Assert.Equal(30, list.models[3].transform.eulerAngles.y, 3);
        // A band's exact edge matches no band.
        Do("scroll 90");
        // So the index stays where y 400 left it.
        Assert.Equal(3, list.index);
    }

    [Fact]
    public void MenuSettings()
    {
        Example.Open("MainMenu");
        Do("tap setSound 0", "tap setting", "slide 0.6");
        // Sound off also mutes the menu's AudioSource and swaps SoundOn for SoundOff; the slider
        // saves 0.6 as Sensitivity at once.
        Assert.Equal((0, 0f, true, false), (Pref("Sound"), Menu.GetComponent<AudioSource>().volume, Active("SoundOff"), Active("SoundOn")));
        Assert.Equal((true, 0.6f), (Active("SettingPanel"), PlayerPrefs.GetFloat("Sensitivity")));
        Do("tap setting");
        Assert.False(Active("SettingPanel"));
    }

    [Fact]
    public void AdsStoreAndLinks()
    {
        Example.Open("MainMenu");
        Do("tap rewardedVideoPopUp");
        Assert.True(Active("VideoAdPopUp"));
        Do("tap close");
        Assert.False(Active("VideoAdPopUp"));
        // Watching the rewarded video leaves cash at 1000 and closes the pop-up; the store calls
        // only print lines.
        Do("tap rewardedVideoPopUp", "tap watchRewardedVideo", "tap RemoveAds", "tap Restore", "tap moreGames", "tap rateUs");
        Assert.Equal((false, 1000), (Active("VideoAdPopUp"), Pref("Cash")));
        Assert.Contains("rewarded video 0 shown, no reward", output.ToString());
        Assert.Contains("store: remove ads not bought (unpaid)", output.ToString());
        Assert.Contains("OpenURL https://example.com/store/more-games", output.ToString());
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.sniper.chicken.hunting", output.ToString());
    }

    [Fact]
    public void QuitDialogs()
    {
        Example.Open("MainMenu");
        Do("tap exit", "tap quitGame No");
        Assert.Equal((false, false), (Active("QuitPanel"), Application.ended));
        Do("tap exit", "tap quitGame Yes");
        Assert.True(Application.ended);
        // ended is static and Quit sets it, so it is cleared before the Menu scene is checked.
        Application.ended = false;
        Example.Open("Menu");
        Do("tap exit");
        Assert.Equal((true, false), (Active("QuitPanel"), Active("Menu")));
        Do("tap quitGame No");
        Assert.Equal((false, true, false), (Active("QuitPanel"), Active("Menu"), Application.ended));
        Do("tap exit", "tap quitGame Yes");
        Assert.True(Application.ended);
    }

    [Fact]
    public void SimpleMainMenu()
    {
        Example.Open("Menu");
        Assert.Equal((1, true), (Pref("Sound"), Active("SoundOn")));
        Do("tap setSound 0", "tap moreGames");
        Example.Open("Menu");
        Assert.Equal((0, true, false), (Pref("Sound"), Active("SoundOff"), Active("SoundOn")));
        Assert.Contains("OpenURL https://example.com/store/more-games", output.ToString());
        // The tap's frame ends by performing the pending load, so the scene is already GamePlay.
        Do("tap play");
        Assert.Equal("GamePlay", Engine.scene);
    }

    [Fact]
    public void LevelStartsFromThePrefs()
    {
        PlayerPrefs.SetInt("CurrentLevel", 3);
        PlayerPrefs.SetInt("VisionMode", 1);
        PlayerPrefs.SetFloat("Sensitivity", 0.5f);
        Example.Open("GamePlay");
        // Level 3 shows only the Level3 root, with 4 animals and a 39 s clock; the player stands
        // at x 30, that is 10 × 3.
        Assert.Equal((true, false, "4/4", "00:39"), (Active("Level3"), Active("Level2"), Text("Enemies"), Text("CountDown")));
        Assert.Equal((30f, false, 0.5f), (Game.player.transform.position.x, Game.listner.enabled, Game.smoothMouseLook.smoothSpeed));
        // VisionMode 1 starts at night: Night skybox, night vision on, light off.
        Assert.Equal(("Night", true, true, false), (RenderSettings.skybox.name, Game.nightVision.enabled, Active("NightTick"), Active("Directional Light")));
        Assert.Equal("Level", Text("Level"));
        Do("wait 0.75");
        // The level text keeps its scene value until 0.75 s have passed.
        Assert.Equal("Level/3", Text("Level"));
    }

    [Fact]
    public void HudAndClock()
    {
        Level(5);
        Assert.Equal(("6/6", "01:29", "30/30"), (Text("Enemies"), Text("CountDown"), Text("Ammo")));
        Do("shoot Animal1", "wait 30");
        // 30 s later the clock has lost exactly 30 s, and the one shot spent one round: fill
        // 29/30.
        Assert.Equal(("5/6", "00:59", "29/30"), (Text("Enemies"), Text("CountDown"), Text("Ammo")));
        Assert.Equal(("" + GameController.score, 29f / 30), (Text("Score"), Game.ammoImage.fillAmount));
    }

    [Fact]
    public void Hunting()
    {
        Level(1);
        int score = GameController.score;
        var runner = GameObject.Find("Animal2");
        // Animal2 is even, so it runs along a spline; its clip is one of the two run clips.
        Assert.Contains(runner.GetComponent<Animation>().playing, new[] { "run", "runAngry" });
        Do("shoot Animal2 head");
        // A head shot takes 100 of its 200; the body hit that follows kills it.
        Assert.Equal(100, runner.GetComponent<AnimalAI>().health);
        Do("shoot Animal2");
        Assert.Equal(("death", false, "dead"), (runner.GetComponent<Animation>().playing, runner.GetComponent<SWS.splineMove>().moving, runner.GetComponent<AudioSource>().lastPlayed.name));
        // A kill gives 100 score and 50 cash, leaving one of level 1's two animals.
        Assert.Equal((1, score + 100, 50), (GameController.enemyRemaining, GameController.score, Pref("Cash")));
        Do("wait 5");
        Assert.False(Active("Animal2"));
        Do("wait 4");
        Assert.Contains(GameObject.Find("Animal1").GetComponent<Animation>().playing, new[] { "idleEat", "sitOn" });
    }

    [Theory]
    [InlineData(1, 2.25f, 0.85f)]
    [InlineData(2, 3.25f, 1f)]
    [InlineData(0, 4f, 1.05f)]
    public void ModeSetsTheRunnersSpeed(int mode, float speed, float clipSpeed)
    {
        PlayerPrefs.SetInt("Mode", mode);
        Level(1);
        Assert.Equal((speed, clipSpeed), (GameObject.Find("Animal2").GetComponent<SWS.splineMove>().speed, GameObject.Find("Animal2").GetComponent<Animation>()["runAngry"].speed));
    }

    [Fact]
    public void HitAfterDeathCountsNothingAndSoundOffIsSilent()
    {
        Level(1);
        PlayerPrefs.SetInt("Sound", 0);
        int score = GameController.score;
        // A dead animal counts once whatever hits follow, and Sound 0 set after opening still
        // keeps its death sound from playing.
        Do("shoot Animal1", "shoot Animal1", "shoot Animal1 head");
        Assert.Equal((1, score + 100, 50), (GameController.enemyRemaining, GameController.score, Pref("Cash")));
        Assert.Null(GameObject.Find("Animal1").GetComponent<AudioSource>().lastPlayed);
    }

    [Fact]
    public void LevelCompleteAndGameOver()
    {
        Level(1);
        Do("shoot Animal1", "shoot Animal2", "shoot Animal2");
        // The last kill hides the HUD and controls at once; the completion panel waits.
        Assert.Equal((false, false, false), (Active("GamePlayPanel"), Active("FireButton"), Active("LevelCompletePanel")));
        Do("wait 0.5", "key Escape");
        // 0.5 s later it shows with time stopped, and Escape opens no pause panel over it.
        Assert.Equal((true, 0f, false), (Active("LevelCompletePanel"), Time.timeScale, Active("PausePanel")));
        Assert.Contains("ad: interstitial 2 shown", output.ToString());
        Do("tap next", "wait 30");
        // next loads level 2, where 30 s end in game over with time stopped again.
        Assert.Equal((2, true, false), (Game.level, Active("GameOverPanel"), Game.levelComplete));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ClockEndsTheGameBeforeTheLastKillOnTheSameFrame()
    {
        Level(1);
        // The 420th frame takes the 15 s clock below one second.
        Do("shoot Animal2", "shoot Animal1", "wait 13.8667");
        Assert.False(Game.gameOver);
        // Open's frame, 2 shots and round(13.8667 × 30) = 416 waits make 419 frames, so this shot
        // lands on frame 420.
        Do("shoot Animal2");
        Assert.Equal((true, false, 0), (Game.gameOver, Game.levelComplete, GameController.enemyRemaining));
    }

    [Fact]
    public void LevelTableEndsAndUnknownLevel()
    {
        Level(20);
        // The table's last level: 20 animals, a 5:59 clock, x 200.
        Assert.Equal(("20/20", "05:59", 200f), (Text("Enemies"), Text("CountDown"), Game.player.transform.position.x));
        Level(21);
        // Level 21 has no entry: game over at once and no level root active.
        Assert.Equal((true, false), (Game.gameOver, Game.levelComplete));
        Assert.DoesNotContain(Enumerable.Range(1, 20), n => Active("Level" + n));
    }

    [Fact]
    public void PauseResumeVisionAndSensitivity()
    {
        Level(5);
        Do("tap pause", "wait 2");
        // Paused, timeScale 0 makes deltaTime 0, so 60 frames leave the clock at 01:29.
        Assert.Equal(("01:29", 0f, true), (Game.countDownText.text, Time.timeScale, Active("PausePanel")));
        Do("key Escape");
        Assert.Equal((1f, false, true), (Time.timeScale, Active("PausePanel"), Active("FireButton")));
        Do("key Escape", "tap resume", "tap vision 1");
        Assert.Equal(("Night", true, false, 1), (RenderSettings.skybox.name, Game.nightVision.enabled, Active("Directional Light"), Pref("VisionMode")));
        Do("tap vision 0", "slide 0.8");
        Assert.Equal(("Day", false, true, true), (RenderSettings.skybox.name, Game.nightVision.enabled, Active("Directional Light"), Active("DayTick")));
        Assert.Equal((0.8f, 0.8f), (Game.smoothMouseLook.smoothSpeed, PlayerPrefs.GetFloat("Sensitivity")));
    }

    [Fact]
    public void AfterTheLevelTimeRunsAndLevelsWrapAt21()
    {
        PlayerPrefs.SetInt("Level", 19);
        Level(20);
        Do("tap pause", "tap next");
        // next from level 20 wraps CurrentLevel to 1 and raises the Level pref to 20, with time
        // running again.
        Assert.Equal(("GamePlay", 1f, 20, 1), (Engine.scene, Time.timeScale, Pref("Level"), Pref("CurrentLevel")));
        Do("tap pause", "tap restart");
        Assert.Equal(("GamePlay", 1f), (Engine.scene, Time.timeScale));
        Do("tap pause", "tap homeLevelComplete");
        Assert.Equal(("MainMenu", 1f, 1, 1), (Engine.scene, Time.timeScale, Pref("Level"), Pref("CurrentLevel")));
        Level(2);
        Do("tap pause", "tap home");
        Assert.Equal(("MainMenu", 1f), (Engine.scene, Time.timeScale));
    }

    [Fact]
    public void LabelsInTheMachinesLanguage()
    {
        Example.Open("MainMenu");
        Assert.Equal("Play", Text("playLabel"));
        CultureInfo.CurrentUICulture = new CultureInfo("ar-EG");
        Example.Open("MainMenu");
        Assert.Equal("\uFE90\uFECC\uFEDF\uFE8D", Text("playLabel"));
    }

    [Fact]
    public void ArabicFixPreview()
    {
        var preview = new GameObject("Preview").AddComponent<ExpectedFixedText>();
        preview.Unfixed = "\u0633\u064E\u0644\u0627\u0645 12";
        preview.Fix();
        Assert.Equal("\u0661\u0662 \uFEE1\uFEFC\uFEB3", preview.Fixed);
    }
}
