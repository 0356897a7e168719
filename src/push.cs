/*
 * Handles one block of the board. Each click adds one to the score held by the Camera's generate
 * component, toggles this block and its up to four grid neighbours, and then counts the red blocks
 * across the grid. A block's name holds its x and y digits, and neighbours are found by that name.
 * When no block is red, the result panel appears, the music stops, and the stored record for this
 * size is updated if the new score is lower or no record is set yet.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class push : MonoBehaviour {
	[SerializeField] private Sprite red_but;
	[SerializeField] private Sprite green_but;
	public bool red;
	public AudioClip push_snd;
	public GameObject itog_panel;
	public AudioClip tada;
	public GameObject new_rec;

	void Update () {
		// The sprite is reapplied from red every frame, so OnMouseDown and revers only need to
		// change the flag.
		if (red) {
			transform.GetComponent<SpriteRenderer> ().sprite = red_but;
		} 
		else {
			transform.GetComponent<SpriteRenderer> ().sprite = green_but;
		}
	}


	// нажали ГГ
	public void OnMouseDown () {
		// после 33 выполняется реклама
		GameObject.Find ("Camera").GetComponent<generate> ().adsch--;
		Debug.Log (GameObject.Find ("Camera").GetComponent<generate> ().adsch.ToString());
		// добавляем +1 к счету
		GameObject.Find ("Camera").GetComponent<generate> ().score += 1;
		// меняем цвет данной кнопки
		if (red) {
			red = false;
		} 
		else {
			red = true;
		}
		// меняем соседние
		change_state (transform.gameObject.name);
		// звук нажатия на кнопку
		if (PlayerPrefs.GetString ("SOUND") == "ON") {
			GetComponent<AudioSource> ().PlayOneShot (push_snd);	
		} 
		// adsch drops by one per click. When it reaches zero it is reset to 33 before the
		// advertisement is shown.
		if (GameObject.Find ("Camera").GetComponent<generate> ().adsch == 0) {
			// обнуляем
			GameObject.Find ("Camera").GetComponent<generate> ().adsch = 33;
			// показываем
			Advertisement.Show();
		}
	}

	// меняем тип кнопки на зеленый или красный
	public void revers () {
		if (red) {
			red = false;
		} 
		else {
			red = true;
		}
	}

	// меняем соседние блоки
	private void change_state (string name) {
		// берем Х
		int x = int.Parse (name.Substring (0,1));
		// берем Y
		int y = int.Parse (name.Substring (1,1));

		if (x != 0) {
			GameObject.Find((x-1).ToString()+y.ToString()).GetComponent<push>().revers ();
		}

		if (x != GameObject.Find ("Camera").GetComponent<generate> ().grid_x - 1) {
			GameObject.Find((x+1).ToString()+y.ToString()).GetComponent<push>().revers ();
		}

		if (y != 0) {
			GameObject.Find(x.ToString()+(y-1).ToString()).GetComponent<push>().revers ();
		}

		if (y != GameObject.Find ("Camera").GetComponent<generate> ().grid_y - 1) {
			GameObject.Find(x.ToString()+(y+1).ToString()).GetComponent<push>().revers ();
		}

		Check_result ();
	}


	private void Check_result () {
		int red_count = 0;
		// выставляем все позиции у блоков для проверки следующего уровня
		for (int x = 0; x < GameObject.Find ("Camera").GetComponent<generate> ().grid_x; x++) {
			for (int y = 0; y < GameObject.Find ("Camera").GetComponent<generate> ().grid_y; y++) {
				red_count += System.Convert.ToInt32 (GameObject.Find(x.ToString()+y.ToString()).GetComponent<push>().red);				
			}
		}
		if (red_count == 0) {
			itog_panel.SetActive (true);
			if (PlayerPrefs.GetString ("SOUND") == "ON") {
				GetComponent<AudioSource> ().PlayOneShot (tada);	
			} 
			GameObject.Find ("Canvas").GetComponent<AudioSource> ().Stop ();

			// A lower score is better. With a stored record of "12" and a score of 9, this check
			// saves "9". A stored "0" fails this check for any positive score, so the next check
			// overwrites it.
			if (GameObject.Find ("Camera").GetComponent<generate> ().score < System.Convert.ToInt32 (PlayerPrefs.GetString ("RECORD_" + GameObject.Find ("Camera").GetComponent<generate> ().grid_x.ToString()))) {
				PlayerPrefs.SetString ("RECORD_" + GameObject.Find ("Camera").GetComponent<generate> ().grid_x.ToString(), GameObject.Find ("Camera").GetComponent<generate> ().score.ToString ());
				new_rec.SetActive (true);
			}
			if (System.Convert.ToInt32 (PlayerPrefs.GetString ("RECORD_" + GameObject.Find ("Camera").GetComponent<generate> ().grid_x.ToString())) == 0) {
				PlayerPrefs.SetString ("RECORD_" + GameObject.Find ("Camera").GetComponent<generate> ().grid_x.ToString(), GameObject.Find ("Camera").GetComponent<generate> ().score.ToString ());
				new_rec.SetActive (true);
			} 
		}
	} 
}
