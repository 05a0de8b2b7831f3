/*
 * Fills this object's Text with the string stored under key in lang.xml for the current language.
 * OnEnable builds the reader before Start sets the text, and Arabic is reshaped by ArabicFixer.
 */
using ArabicSupport;
using System.IO;
using UnityEngine.UI;
using UnityEngine;

public class Localization : MonoBehaviour
{

	public string key;

	Language LMan;
	private Text txt;
	private bool showTashkeel = true;
	private bool useHinduNumbers = true;

	void Awake()
	{
		txt = gameObject.GetComponent<Text>();
	}
	void OnEnable()
	{
		LMan = new Language(Path.Combine(Application.dataPath, "lang.xml"), MultiLanguage.instance.currentLang, false);
	}
	void Start()
	{
		localize();
	}
	void localize()
	{
		if (MultiLanguage.instance.currentLang == "Arabic")
		{
			txt.text = ArabicFixer.Fix(LMan.getString(key), showTashkeel, useHinduNumbers);
		}
		else
		{
			txt.text = "" + LMan.getString(key);
		}
	}
}
