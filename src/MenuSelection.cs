/*
 * Runs the main menu and keeps its state in PlayerPrefs. On the first run it seeds defaults; after
 * that it reads the saved values to unlock level buttons, hide the buy buttons of owned weapons
 * and restore sound and sensitivity. Button handlers move through the panels in order: menu,
 * level, weapon, mode, environment. Along the way they store CurrentLevel, CurrentWeapon, Mode and
 * VisionMode, then load the GamePlay scene. goBack steps back one panel at a time. Weapon
 * purchases spend the saved Cash, and the cash label is refreshed every two seconds.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MenuSelection : MonoBehaviour
{

	/// <summary>
	/// One entry per level button, indexed by level minus one. Start hides the first Level entries,
	/// so the array needs at least as many entries as the saved Level.
	/// </summary>
	public GameObject[] locks;

	private int level;

	public GameObject quitPanel;

	public GameObject soundOn, soundOff;

	public string more;

	private AudioSource source;

	public GameObject[] selectBtns;

	public GameObject[] buyBtns;

	public GameObject lessCash;

	public GameObject menu, levelSelection, weaponSelection, modeSelection, envrSelection, settingPanel;

	public GameObject loading;

	public int cash;

	public Text cashText;

	public Slider sensitivity;

	public GameObject videoAdPopUp;

	public GameObject exitBtn, backBtn;


	public GameObject models;

	void Start()
	{
		Application.runInBackground = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		source = GetComponent<AudioSource>();

		// A stored "Level" marks a finished first run ("Once" is also set by MenuMain); only the first
		// launch seeds level 1, sensitivity 0.35, 1000 cash and sound on, or the main menu's sound choice.
		if (PlayerPrefs.HasKey("Level"))
		{
			setSound(PlayerPrefs.GetInt("Sound"));
		}
		else
		{
			PlayerPrefs.SetInt("Level", 1);
			PlayerPrefs.SetInt("Once", 1);
			PlayerPrefs.SetFloat("Sensitivity", 0.35f);
			sensitivity.value = PlayerPrefs.GetFloat("Sensitivity");
			PlayerPrefs.SetInt("Cash", 1000);
			setSound(PlayerPrefs.GetInt("Sound", 1));
		}

		// The entries of buyBtns 0 to 3 match weapons one to four. A nonzero saved flag means that
		// weapon is owned, so its buy button is hidden.
		if (PlayerPrefs.GetInt("WeaponOne", 0) != 0)
		{
			buyBtns[0].SetActive(false);
		}
		if (PlayerPrefs.GetInt("WeaponTwo", 0) != 0)
		{
			buyBtns[1].SetActive(false);
		}
		if (PlayerPrefs.GetInt("WeaponThree", 0) != 0)
		{
			buyBtns[2].SetActive(false);
		}
		if (PlayerPrefs.GetInt("WeaponFour", 0) != 0)
		{
			buyBtns[3].SetActive(false);
		}

		level = PlayerPrefs.GetInt("Level");
		// Marks the first weapon as chosen on every menu load, which saves CurrentWeapon as 2.
		weaponSelected(0);
		// For example, a saved Level of 3 hides locks[0], locks[1] and locks[2], opening the first
		// three levels.
		for (int i = 0; i < level; i++)
		{
			locks[i].SetActive(false);
		}
		sensitivity.value = PlayerPrefs.GetFloat("Sensitivity");
		cashText.text = "" + PlayerPrefs.GetInt("Cash");
		ConsoliAds.Instance.ShowBanner(0);
		InvokeRepeating("cashUpdate", 2f, 2f);
	}
	void cashUpdate()
	{
		cashText.text = ("" + PlayerPrefs.GetInt("Cash"));
	}
	public void weaponSelected(int selected)
	{
		for (int i = 0; i < selectBtns.Length; i++)
		{
			selectBtns[i].SetActive(true);
		}
		// The saved weapon number is the button index plus two, so button 0 saves 2 and button 3
		// saves 5. All buttons are shown first, then only the chosen one is hidden to mark the
		// selection.
		PlayerPrefs.SetInt("CurrentWeapon", selected + 2);
		selectBtns[selected].SetActive(false);
	}
	public void hideLessCash()
	{
		lessCash.SetActive(false);
	}
	/// <summary>
	/// Prices are 2000, 3000, 5000 and 7500 for weapons 1 to 4. For example, with 2500 cash, weapon
	/// 1 leaves 500 and marks itself owned, while weapon 2 only shows lessCash. Any other number
	/// buys nothing but still refreshes the label.
	/// </summary>
	public void buyWeapon(int weapon)
	{
		cash = PlayerPrefs.GetInt("Cash");
		switch (weapon)
		{
			case 1:
				if (cash < 2000) {
					lessCash.SetActive(true);
				} else {
					PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 2000);
					PlayerPrefs.SetInt("WeaponOne", 1);
					buyBtns[0].SetActive(false);
				}
				break;
			case 2:
				if (cash < 3000) {
					lessCash.SetActive(true);
				} else {
					PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 3000);
					PlayerPrefs.SetInt("WeaponTwo", 1);
					buyBtns[1].SetActive(false);
				}
				break;
			case 3:
				if (cash < 5000) {
					lessCash.SetActive(true);
				} else {
					PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 5000);
					PlayerPrefs.SetInt("WeaponThree", 1);
					buyBtns[2].SetActive(false);
				}
				break;
			case 4:
				if (cash < 7500) {
					lessCash.SetActive(true);
				} else {
					PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 7500);
					PlayerPrefs.SetInt("WeaponFour", 1);
					buyBtns[3].SetActive(false);
				}
				break;
		}
		cashText.text = ("" + PlayerPrefs.GetInt("Cash"));
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void rewardedVideoPopUp()
	{
		videoAdPopUp.SetActive(true);
	}

	public void close()
	{
		videoAdPopUp.SetActive(false);
	}

	public void watchRewardedVideo()
	{
		ConsoliAds.Instance.ShowRewardedVideo(0);
		videoAdPopUp.SetActive(false);
	}

	public void setSensitivity()
	{
		PlayerPrefs.SetFloat("Sensitivity", sensitivity.value);
	}

	public void RemoveAds()
	{
		UnityIAP.Instance.RemoveAds();
	}

	public void Restore()
	{
		UnityIAP.Instance.RestorePurchases();
	}

	public void play()
	{
		exitBtn.SetActive(false);
		backBtn.SetActive(true);
		menu.SetActive(false);
		levelSelection.SetActive(true);
		ConsoliAds.Instance.ShowInterstitial(0);
	}

	/// <summary>
	/// Shows the weapon models along with the weapon panel. loadLevel and goBack hide them again.
	/// </summary>
	public void selectLevel(int lvl)
	{
		models.SetActive(true);
		PlayerPrefs.SetInt("CurrentLevel", lvl);
		levelSelection.SetActive(false);
		weaponSelection.SetActive(true);
	}

	public void loadLevel()
	{
		models.SetActive(false);
		weaponSelection.SetActive(false);
		modeSelection.SetActive(true);
		ConsoliAds.Instance.ShowInterstitial(0);

	}

	public void selectMode(int mode)
	{
		PlayerPrefs.SetInt("Mode", mode);
		modeSelection.SetActive(false);
		envrSelection.SetActive(true);
	}

	public void selectEnvirnment(int envr)
	{
		PlayerPrefs.SetInt("VisionMode", envr);
		envrSelection.SetActive(false);
		loading.SetActive(true);
		StartCoroutine(loadScene());
	}

	/// <summary>
	/// About four seconds pass behind the loading panel. Interstitial placement 1 is requested
	/// after two seconds, and GamePlay loads two seconds after that.
	/// </summary>
	IEnumerator loadScene()
	{
		yield return new WaitForSeconds(2f);
		ConsoliAds.Instance.ShowInterstitial(1);
		yield return new WaitForSeconds(2f);
		SceneManager.LoadScene("GamePlay");
	}

	public void setting()
	{
		if (settingPanel.activeInHierarchy)
		{
			settingPanel.SetActive(false);
		}
		else
		{
			settingPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Any value other than 1 counts as off. The choice is saved, applied to the AudioSource volume
	/// and shown by the two icons. The source must already be set, which Start does before its
	/// first call.
	/// </summary>
	public void setSound(int snd)
	{
		if (snd == 1)
		{
			PlayerPrefs.SetInt("Sound", 1);
			source.volume = 1f;
			soundOn.SetActive(true);
			soundOff.SetActive(false);
		}
		else
		{
			PlayerPrefs.SetInt("Sound", 0);
			source.volume = 0f;
			soundOn.SetActive(false);
			soundOff.SetActive(true);
		}
	}

	public void moreGames()
	{
		Application.OpenURL(more);
	}
	public void rateUs()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sniper.chicken.hunting");
	}

	public void exit()
	{
		quitPanel.SetActive(true);
	}

	public void quitGame(GameObject btn)
	{
		// The decision rests on the pressed button's GameObject name, so renaming the Yes button
		// stops the quit.
		if (btn.name == "Yes")
		{
			Application.Quit();
		}
		else
		{
			quitPanel.SetActive(false);
		}
	}


	/// <summary>
	/// Checks the panels in forward order and undoes only the first active one, restoring the
	/// previous panel and the matching visibility of the back and exit buttons and the models.
	/// </summary>
	public void goBack()
	{
		if (levelSelection.activeInHierarchy)
		{
			levelSelection.SetActive(false);
			menu.SetActive(true);
			backBtn.SetActive(false);
			exitBtn.SetActive(true);

		}
		else if (weaponSelection.activeInHierarchy)
		{
			levelSelection.SetActive(true);
			weaponSelection.SetActive(false);
			models.SetActive(false);
		}
		else if (modeSelection.activeInHierarchy)
		{
			modeSelection.SetActive(false);
			weaponSelection.SetActive(true);
			models.SetActive(true);
		}
	}

}
