/*
 * Runs the title screen and sets up the stored settings. On first launch, when no LANG key exists,
 * Start writes defaults: English, sound and music on, a "0" record for each board size from 4 to
 * 7, and a GAME size of 4. On later launches it applies the saved language to the title image
 * instead. It then sets the sound and music buttons from the stored values. Each GameN handler
 * stores its board size as a string and loads the main scene, which reads that value back.
 * play_menu and close_play_menu swap which panel is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class main_menu : MonoBehaviour {
	[SerializeField] private Sprite title_rus;
	[SerializeField] private Sprite title_usa;
	public GameObject gamemenu;
	public GameObject mainmenu;
	public GameObject sound_button;
	public GameObject music_button;
	public AudioClip tap;
	[SerializeField] private Sprite snd_on;
	[SerializeField] private Sprite snd_off;
	[SerializeField] private Sprite msc_on;
	[SerializeField] private Sprite msc_off;


	// Use this for initialization
	void Start () {	
		// A stored LANG value other than "RUS" or "ENG" leaves the title image unchanged.
		if (PlayerPrefs.HasKey ("LANG")) {
			if (PlayerPrefs.GetString ("LANG") == "RUS") {
				RusLangSet ();
			} 
			else if (PlayerPrefs.GetString ("LANG") == "ENG") {
				UsaLangSet ();
			}
		} 
		else { // если мы здесь - игра только установлена и каждый параметр создается
			PlayerPrefs.SetString ("LANG", "ENG");
			PlayerPrefs.SetString ("SOUND", "ON");
			PlayerPrefs.SetString ("MUSIC", "ON");
			// The game scene treats a record of "0" as no record yet and overwrites it on the
			// first win at that size.
			PlayerPrefs.SetString ("RECORD_4", "0");
			PlayerPrefs.SetString ("RECORD_5", "0");
			PlayerPrefs.SetString ("RECORD_6", "0");
			PlayerPrefs.SetString ("RECORD_7", "0");
			PlayerPrefs.SetString ("GAME", "4");
		} 

		if (PlayerPrefs.GetString ("MUSIC") == "ON") {
			music_button.GetComponent<Image>().sprite = msc_on;
			GetComponent<AudioSource> ().Play ();
		} 
		else {
			music_button.GetComponent<Image>().sprite = msc_off;
			GetComponent<AudioSource> ().Stop ();
		} 

		if (PlayerPrefs.GetString ("SOUND") == "ON") {
			sound_button.GetComponent<Image>().sprite = snd_on;
		} 
		else {
			sound_button.GetComponent<Image>().sprite = snd_off;
		}
	}


	public void RusLangSet () {
		GameObject.Find ("title").GetComponent<Image> ().sprite = title_rus;
		PlayerPrefs.SetString ("LANG", "RUS");
	}


	public void UsaLangSet () {
		GameObject.Find ("title").GetComponent<Image> ().sprite = title_usa;
		PlayerPrefs.SetString ("LANG", "ENG");		
	}


	public void Quit () {
		Application.Quit ();
		Debug.Log ("Game is exiting");
	}


	public void play_menu () {
		mainmenu.SetActive (false);
		gamemenu.SetActive (true);
	}


	public void close_play_menu () {
		mainmenu.SetActive (true);
		gamemenu.SetActive (false);
	}


	public void Sound_Switch () {
		// Which way this flips depends on the button's current sprite, so it relies on Start
		// having set that sprite from the stored value.
		if (sound_button.GetComponent<Image> ().sprite == snd_on) {
			sound_button.GetComponent<Image>().sprite = snd_off;
			PlayerPrefs.SetString ("SOUND", "OFF");	
		} 
		else {
			sound_button.GetComponent<Image>().sprite = snd_on;
			PlayerPrefs.SetString ("SOUND", "ON");
		}
	}


	public void Music_Switch () {
		if (music_button.GetComponent<Image> ().sprite == msc_on) {
			music_button.GetComponent<Image>().sprite = msc_off;
			PlayerPrefs.SetString ("MUSIC", "OFF");	
			GetComponent<AudioSource> ().Stop ();
		} 
		else {
			music_button.GetComponent<Image>().sprite = msc_on;
			PlayerPrefs.SetString ("MUSIC", "ON");
			GetComponent<AudioSource> ().Play ();
		}
	}


	public void Game4 () {
		// The stored size becomes the board width in the game scene and also the suffix of the
		// RECORD_ key for that size.
		PlayerPrefs.SetString ("GAME", "4");
		SceneManager.LoadScene ("main");
	}


	public void Game5 () {
		PlayerPrefs.SetString ("GAME", "5");
		SceneManager.LoadScene ("main");		
	}


	public void Game6 () {
		PlayerPrefs.SetString ("GAME", "6");
		SceneManager.LoadScene ("main");	
	}


	public void Game7 () {
		PlayerPrefs.SetString ("GAME", "7");
		SceneManager.LoadScene ("main");		
	}
		

	public void SndPlay ()  {
		if (PlayerPrefs.GetString ("SOUND") == "ON") {
			GetComponent<AudioSource> ().PlayOneShot (tap);	
		} 
	}
}
