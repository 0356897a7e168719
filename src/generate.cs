using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Builds the board and keeps the tap counter. Its grid_x, grid_y, score and adsch fields are read
/// and written by every push tile.
/// </summary>
public class generate : MonoBehaviour {
	[SerializeField] private Text record;
	[SerializeField] private Text scr;

	public int score;

	[SerializeField] private push first_button;

	// количество блоков по X
	public int grid_x = 3;
	// количество блоков по Y
	public int grid_y = 3;
	// расстояние между блоками
	public float step = 1f;
	// перемножение для изменения масштаба
	public float scl = 0.2f;
	// через сколько нажатий показывается реклама
	public int adsch = 33;

	void Start () {
		// настраиваем игровое поле
		grid_x = System.Convert.ToInt32 (PlayerPrefs.GetString ("GAME"));
		// Best scores are stored per board size, so the key for GAME "5" is "RECORD_5". "0" means
		// no record has been set yet.
		record.text = PlayerPrefs.GetString ("RECORD_" + PlayerPrefs.GetString ("GAME"));
		// вычисляем новый позишен и шаг
		first_button.transform.position = new Vector3 (
			GameObject.Find("Camera").GetComponent<Camera>().orthographicSize / grid_x *2/3,
			-9,
			0f);
		// вычисляем масштаб
		scl = GameObject.Find("Camera").GetComponent<Camera>().orthographicSize / grid_x/4;
		// For example, an orthographic size of 8 on a 4-wide board gives step 2, scale 0.5 and a
		// first x of 8/4*2/3 = 1.33.
		step = GameObject.Find("Camera").GetComponent<Camera>().orthographicSize / grid_x;
		first_button.transform.localScale = new Vector3 (scl, scl, first_button.transform.localScale.z);

		// выставляем первую позицию, откуда будут генерироваться кнопки
		Vector3 start_pos = first_button.transform.position;
		// условие, если у нас прямоугольник, по высоте не больше чем по длине
		if (grid_y > grid_x) {
			// grid_y stays at the value set in the Inspector and is only capped at grid_x, so a
			// board can be shorter than it is wide.
			grid_y = grid_x;
		}
		for (int x = 0; x < grid_x; x++) {
			for (int y = 0; y < grid_y; y++) {
				// большими костылями решаем проблему с созданием первой кнопки
				push pshb;
				if ((x == 0 ) && (y == 0)) {
					pshb = first_button;
				} 
				else {
					// Clones copy first_button's current state, including red, sprites and
					// references, so the first tile must be set up before the loop runs.
					pshb = Instantiate (first_button);
				}
				// The name encodes the coordinates, which push uses to find neighbours. It only
				// stays two characters while both sizes are at most 10.
				pshb.name = x.ToString()+y.ToString();
				pshb.transform.position = new Vector3 (start_pos.x + (x * step), start_pos.y + (y * step), start_pos.z);
			}
		}
	}

	void Update () {
		scr.text = score.ToString ();

	}
		
}
