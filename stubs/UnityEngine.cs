// Stand-in for the Unity engine: only the parts of UnityEngine, UnityEngine.UI and
// UnityEngine.SceneManagement that src/ and example/ call. It draws nothing and has no sound
// device: a scene's objects live in one list, music and sounds are printed lines, and
// PlayerPrefs is a file beside the built program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class SerializeField : Attribute {}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class Object {
		public virtual string name { get; set; }

		// Copies the component's whole object, every component with its field values.
		public static T Instantiate<T> (T original) where T : Component {
			return new GameObject (original.name, original.gameObject.components.Select (c => (Component) c.MemberwiseClone ()).ToArray ()).GetComponent<T> ();
		}
	}

	// Blank placeholders: no art, no audio.
	public class Sprite : Object {}
	public class AudioClip : Object {}

	public class GameObject : Object {
		// The loaded scene's objects, inactive ones included.
		public static List<GameObject> all = new List<GameObject> ();
		public List<Component> components;
		public Transform transform;
		public bool activeSelf = true;

		public GameObject (string name, params Component[] parts) {
			this.name = name;
			components = parts.Any (c => c is Transform) ? parts.ToList () : parts.Prepend (new Transform ()).ToList ();
			components.ForEach (c => c.gameObject = this);
			transform = GetComponent<Transform> ();
			all.Add (this);
		}

		public static GameObject Find (string name) {
			return all.Find (o => o.activeSelf && o.name == name);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
	}

	public class MonoBehaviour : Component {}

	public class Camera : Component {
		public float orthographicSize;
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class AudioSource : Component {
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
			Console.WriteLine ("music on");
		}

		public void Stop () {
			isPlaying = false;
			Console.WriteLine ("music off");
		}

		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("sound: " + clip.name);
		}
	}

	public static class PlayerPrefs {
		static readonly string file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");
		static readonly Dictionary<string, string> keys = File.Exists (file)
			? File.ReadAllLines (file).Select (l => l.Split ('=', 2)).ToDictionary (p => p[0], p => p[1])
			: new Dictionary<string, string> ();

		public static bool HasKey (string key) {
			return keys.ContainsKey (key);
		}

		public static string GetString (string key) {
			return keys.GetValueOrDefault (key, "");
		}

		public static void SetString (string key, string value) {
			keys[key] = value;
			Save ();
		}

		public static void DeleteAll () {
			keys.Clear ();
			Save ();
		}

		static void Save () {
			File.WriteAllLines (file, keys.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		// Set by Quit: the start ends once the press that called it is handled.
		public static bool quitting;

		public static void Quit () {
			quitting = true;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
	}

	public class Text : Component {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// What each scene holds is set up in code by the start in example/.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string loaded;

		public static void LoadScene (string name) {
			GameObject.all.Clear ();
			loaded = name;
			scenes[name] ();
		}
	}
}
