/*
 * Drives the main menu. On first launch it turns sound on and marks the launch in PlayerPrefs,
 * while later launches restore the saved sound setting. Its buttons start play, toggle sound, open
 * a link or show a quit confirmation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class MenuMain : MonoBehaviour {

    public GameObject menu;
    public GameObject quitPanel;
    public GameObject soundOn;
    public GameObject soundOff;

    public string more;
    private AudioSource source;


	// Use this for initialization
	void Start () {
        source = GetComponent<AudioSource>();

        // The Once key marks that the menu has run before; without it, sound defaults to on.
        if (PlayerPrefs.HasKey("Once"))
        {
            setSound(PlayerPrefs.GetInt("Sound"));
            return;
        }
        PlayerPrefs.SetInt("Once", 1);
        setSound(1);
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void play()
    {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    public void setSound(int snd)
    {
        // Any value other than 1 turns sound off; the saved value is what GameController reads to
        // enable its listener.
        if (snd == 1)
        {
            PlayerPrefs.SetInt("Sound", 1);
            source.volume = 1;
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            source.volume = 0;
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
    }


    public void moreGames()
    {
        Application.OpenURL(more);
    }

    public void exit()
    {
        quitPanel.SetActive(true);
        menu.SetActive(false);
    }

    public void quitGame(GameObject btn)
    {
        // The pressed button's name decides: only a button named Yes quits, and any other returns
        // to the menu.
        if (btn.name == "Yes")
            Application.Quit();
        else
        {
            quitPanel.SetActive(false);
            menu.SetActive(true);
        }
    }
}
