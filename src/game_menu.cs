/*
 * Drives the in-game menu. Start reads the stored MUSIC and SOUND strings to set the button
 * sprites and to start or stop this object's AudioSource. The switch handlers flip a sprite and
 * write the matching "ON" or "OFF" value back. SndPlay plays the tap clip only while SOUND is
 * "ON", and Quit loads the title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class game_menu : MonoBehaviour {
	public GameObject sound_button;
	public GameObject music_button;
	public AudioClip tap;
	[SerializeField] private Sprite snd_on;
	[SerializeField] private Sprite snd_off;
	[SerializeField] private Sprite msc_on;
	[SerializeField] private Sprite msc_off;


	void Start () {	
		if (PlayerPrefs.GetString ("LANG") == "RUS") {
		} 
		else if (PlayerPrefs.GetString ("LANG") == "ENG") {
		}

		// Any value other than "ON", including a missing key, counts as off.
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


	public void Sound_Switch () {
		// Which way this flips depends on the button's current sprite, not on the stored
		// preference, so the sprite that Start sets from the stored value must match it.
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


	public void SndPlay ()  {
		if (PlayerPrefs.GetString ("SOUND") == "ON") {
			GetComponent<AudioSource> ().PlayOneShot (tap);	
		} 
	}


	public void Quit () {
		SceneManager.LoadScene ("title");
	}
}
