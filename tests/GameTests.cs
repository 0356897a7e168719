using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Drives the scenes as `dotnet run --project example` does. The engine's state is static, so the
// tests stay in this one class and run one at a time, each from empty PlayerPrefs.
public class GameTests {
	readonly StringWriter output = new StringWriter ();

	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Application.quitting = false;
		Console.SetOut (output);
	}

	static string Shown (string name) {
		return GameObject.Find (name).GetComponent<Image> ().sprite.name;
	}

	static bool Music () {
		return GameObject.Find ("Canvas").GetComponent<AudioSource> ().isPlaying;
	}

	[Fact]
	public void First_launch_writes_the_defaults_and_a_later_start_applies_a_saved_language () {
		Engine.Open ();
		foreach (var (key, value) in new[] { ("LANG", "ENG"), ("SOUND", "ON"), ("MUSIC", "ON"), ("RECORD_4", "0"), ("RECORD_5", "0"), ("RECORD_6", "0"), ("RECORD_7", "0"), ("GAME", "4") }) {
			Assert.Equal (value, PlayerPrefs.GetString (key));
		}
		Assert.True (Music ());
		Assert.Equal ("snd_on", Shown ("sound_button"));
		Assert.Equal ("msc_on", Shown ("music_button"));
		Assert.Equal ("title_usa", Shown ("title"));
		PlayerPrefs.SetString ("LANG", "RUS");
		Engine.Open ();
		Assert.Equal ("title_rus", Shown ("title"));
	}
}
