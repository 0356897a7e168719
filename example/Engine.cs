// The start: does the engine's part for the scripts in src/ and no more. It sets up in code the
// objects of the scenes "title" and "main" (there are no scene files; sprites and clips are blank
// placeholders), runs Start and Update each frame, turns each typed line into a tile tap or a
// menu button press, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Engine {
	const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();

	static Engine () {
		SceneManager.scenes["title"] = Title;
		SceneManager.scenes["main"] = Main_scene;
	}

	public static void Main () {
		Open ();
		for (string line; !Application.quitting && (line = Console.ReadLine ()) != null;) {
			Type (line);
		}
	}

	// Loads the title scene, runs a frame and prints the screen, as the game's launch does.
	public static void Open () {
		SceneManager.LoadScene ("title");
		Frame ();
		Print ();
	}

	// A line that names an active object taps it; any other word presses the button of that method
	// name on the scene's Canvas menu, which first plays the tap as every menu button does.
	public static void Type (string line) {
		line = line.Trim ();
		var tapped = GameObject.Find (line);
		var menu = GameObject.Find ("Canvas").GetComponent<MonoBehaviour> ();
		var button = menu.GetType ().GetMethod (line, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
		if (tapped != null) {
			tapped.components.ForEach (c => Call (c, "OnMouseDown"));
		}
		else if (button != null) {
			Call (menu, "SndPlay");
			button.Invoke (menu, null);
		}
		else {
			Console.WriteLine ("no tile or button named " + line);
		}
		if (!Application.quitting) {
			Frame ();
			Print ();
		}
	}

	// Start once for each behaviour before its first Update (copies made during a Start included),
	// then Update for every active behaviour.
	public static void Frame () {
		List<MonoBehaviour> fresh;
		while ((fresh = Active ().Where (started.Add).ToList ()).Count > 0) {
			fresh.ForEach (b => Call (b, "Start"));
		}
		Active ().ForEach (b => Call (b, "Update"));
	}

	static List<MonoBehaviour> Active () {
		return GameObject.all.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
	}

	static void Call (object target, string method) {
		target.GetType ().GetMethod (method, Declared)?.Invoke (target, null);
	}

	// The scene's name; the board, highest row first; then each active Image's sprite and Text's text.
	public static void Print () {
		Console.WriteLine ("scene: " + SceneManager.loaded);
		var tiles = GameObject.all.Where (o => o.activeSelf && o.GetComponent<SpriteRenderer> () != null);
		foreach (var row in tiles.GroupBy (t => t.transform.position.y).OrderByDescending (r => r.Key)) {
			Console.WriteLine (string.Join (" ", row.OrderBy (t => t.transform.position.x).Select (t => t.GetComponent<SpriteRenderer> ().sprite.name == "red_but" ? "R" : "G")));
		}
		foreach (var o in GameObject.all.Where (o => o.activeSelf)) {
			if (o.GetComponent<Image> () is Image image) {
				Console.WriteLine (o.name + ": " + (image.sprite?.name ?? "shown"));
			}
			if (o.GetComponent<Text> () is Text text) {
				Console.WriteLine (o.name + ": " + text.text);
			}
		}
	}

	static void Title () {
		new GameObject ("Canvas", new main_menu (), new AudioSource ());
		new GameObject ("title", new Image { sprite = new Sprite { name = "title_usa" } });
		new GameObject ("mainmenu", new Image ());
		new GameObject ("gamemenu", new Image ()).SetActive (false);
		new GameObject ("sound_button", new Image ());
		new GameObject ("music_button", new Image ());
		Wire ();
	}

	static void Main_scene () {
		new GameObject ("Canvas", new game_menu (), new AudioSource ());
		new GameObject ("sound_button", new Image ());
		new GameObject ("music_button", new Image ());
		new GameObject ("Camera", new Camera { orthographicSize = 8 }, new generate { grid_y = 7 });
		new GameObject ("record", new Text ());
		new GameObject ("scr", new Text ());
		new GameObject ("first_button", new SpriteRenderer (), new AudioSource (), new push { red = true });
		new GameObject ("itog_panel", new Image ()).SetActive (false);
		new GameObject ("new_rec", new Image ()).SetActive (false);
		Wire ();
	}

	// What the Inspector holds: each behaviour's object and component fields point at the scene's
	// object of the field's name, and each sprite or clip field gets a placeholder of its name.
	static void Wire () {
		foreach (var behaviour in GameObject.all.SelectMany (o => o.components.OfType<MonoBehaviour> ())) {
			foreach (var field in behaviour.GetType ().GetFields (Declared)) {
				var named = GameObject.all.Find (o => o.name == field.Name);
				if (field.FieldType == typeof (GameObject)) {
					field.SetValue (behaviour, named);
				}
				else if (typeof (Component).IsAssignableFrom (field.FieldType)) {
					field.SetValue (behaviour, named?.components.Find (field.FieldType.IsInstanceOfType));
				}
				else if (typeof (UnityEngine.Object).IsAssignableFrom (field.FieldType)) {
					var placeholder = (UnityEngine.Object) Activator.CreateInstance (field.FieldType);
					placeholder.name = field.Name;
					field.SetValue (behaviour, placeholder);
				}
			}
		}
	}
}
