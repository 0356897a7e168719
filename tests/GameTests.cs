/*
 * Runs the game through Engine.Type as typed lines and checks what was printed, the static
 * GameObject.all objects and the saved PlayerPrefs. Every test first calls Engine.Open, which
 * loads the title scene and runs its first frame, and then presses menu buttons or taps tiles by
 * name. The constructor puts the shared static state back to a known start before each test.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Drives the scenes as `dotnet run --project example` does. The engine's state is static, so the
// tests stay in this one class and run one at a time, each from empty PlayerPrefs.
public class GameTests {
	/// <summary>
	/// Console.SetOut is process-wide, so every line the engine and the scripts print lands in this
	/// buffer.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	public GameTests () {
		// Clears the keys and rewrites the file beside the built program, so no values from an
		// earlier test or run reach this one.
		PlayerPrefs.DeleteAll ();
		// quitting is static. After the Quit test it would stay true, and Engine.Type would then
		// skip Frame and Print in every later test.
		Application.quitting = false;
		Console.SetOut (output);
	}

	/// <summary>
	/// Tile names are x then y, as the loop in the board test builds them. The tests expect these
	/// ten taps on a fresh all-red 4 by 4 board to win, with a record of 10, one per tap.
	/// </summary>
	static readonly string[] solution = { "00", "01", "02", "03", "10", "13", "20", "21", "22", "23" };

	// Handles a typed line as the start does and returns what it printed.
	string Type (params string[] lines) {
		// Each Engine.Type call prints the whole screen after its press, so clearing here makes
		// the result hold only the lines from this call.
		output.GetStringBuilder ().Clear ();
		foreach (var line in lines) {
			Engine.Type (line);
		}
		return output.ToString ();
	}

	/// <summary>
	/// Find skips inactive objects, so this throws when the object is hidden or its Image has no
	/// sprite.
	/// </summary>
	static string Shown (string name) {
		return GameObject.Find (name).GetComponent<Image> ().sprite.name;
	}

	static string Greens () {
		// Reads every object, inactive ones too, in GameObject.all order, so the expected strings
		// follow the order the objects were created.
		return string.Join (" ", GameObject.all.FindAll (o => o.GetComponent<push> () is push tile && !tile.red).ConvertAll (o => o.name));
	}

	static bool Music () {
		return GameObject.Find ("Canvas").GetComponent<AudioSource> ().isPlaying;
	}

	[Fact]
	public void First_launch_writes_the_defaults_and_a_later_start_applies_a_saved_language () {
		Engine.Open ();
		// With PlayerPrefs emptied by the constructor, Open should store each of these defaults.
		foreach (var (key, value) in new[] { ("LANG", "ENG"), ("SOUND", "ON"), ("MUSIC", "ON"), ("RECORD_4", "0"), ("RECORD_5", "0"), ("RECORD_6", "0"), ("RECORD_7", "0"), ("GAME", "4") }) {
			Assert.Equal (value, PlayerPrefs.GetString (key));
		}
		Assert.True (Music ());
		Assert.Equal ("snd_on", Shown ("sound_button"));
		Assert.Equal ("msc_on", Shown ("music_button"));
		Assert.Equal ("title_usa", Shown ("title"));
		PlayerPrefs.SetString ("LANG", "RUS");
		// The reload clears GameObject.all and builds new behaviours, so Start runs again and
		// reads the saved RUS value.
		Engine.Open ();
		Assert.Equal ("title_rus", Shown ("title"));
	}

	[Fact]
	public void Language_buttons_set_the_title_and_LANG () {
		Engine.Open ();
		Type ("RusLangSet");
		Assert.Equal (("title_rus", "RUS"), (Shown ("title"), PlayerPrefs.GetString ("LANG")));
		Type ("UsaLangSet");
		Assert.Equal (("title_usa", "ENG"), (Shown ("title"), PlayerPrefs.GetString ("LANG")));
	}

	[Fact]
	public void Play_menu_swaps_the_panels () {
		Engine.Open ();
		Type ("play_menu");
		Assert.Null (GameObject.Find ("mainmenu"));
		Assert.NotNull (GameObject.Find ("gamemenu"));
		Type ("close_play_menu");
		Assert.NotNull (GameObject.Find ("mainmenu"));
		Assert.Null (GameObject.Find ("gamemenu"));
	}

	[Fact]
	public void Title_toggles_flip_sound_and_music () {
		Engine.Open ();
		Assert.Contains ("sound: tap", Type ("Sound_Switch"));
		Assert.Equal (("snd_off", "OFF"), (Shown ("sound_button"), PlayerPrefs.GetString ("SOUND")));
		// Engine.Type plays the tap before each button, but sound was switched off by the press
		// above, so no sound line is printed.
		Assert.DoesNotContain ("sound:", Type ("Music_Switch"));
		Assert.Equal (("msc_off", "OFF", false), (Shown ("music_button"), PlayerPrefs.GetString ("MUSIC"), Music ()));
		Type ("Sound_Switch", "Music_Switch");
		Assert.Equal (("snd_on", "ON"), (Shown ("sound_button"), PlayerPrefs.GetString ("SOUND")));
		Assert.Equal (("msc_on", "ON", true), (Shown ("music_button"), PlayerPrefs.GetString ("MUSIC"), Music ()));
	}

	[Theory]
	[InlineData ("5")]
	[InlineData ("7")]
	public void Board_size_buttons_save_GAME_and_load_a_square_board (string size) {
		Engine.Open ();
		Type ("Game" + size);
		Assert.Equal ((size, "main"), (PlayerPrefs.GetString ("GAME"), UnityEngine.SceneManagement.SceneManager.loaded));
		// For size 5 this is "4": tile "44" must exist and "45" must not.
		var last = (int.Parse (size) - 1).ToString ();
		Assert.NotNull (GameObject.Find (last + last));
		Assert.Null (GameObject.Find (last + size));
	}

	[Fact]
	public void Quit_on_the_title_ends_the_program () {
		Engine.Open ();
		Assert.Contains ("Game is exiting", Type ("Quit"));
		Assert.True (Application.quitting);
	}

	[Fact]
	public void Board_is_built_from_GAME_all_red_and_placed_by_the_camera () {
		Engine.Open ();
		PlayerPrefs.SetString ("RECORD_4", "12");
		Type ("Game4");
		for (int x = 0; x < 4; x++) {
			for (int y = 0; y < 4; y++) {
				Assert.True (GameObject.Find (x.ToString () + y.ToString ()).GetComponent<push> ().red);
			}
		}
		Assert.Null (GameObject.Find ("04"));
		Assert.Null (GameObject.Find ("40"));
		Assert.Equal ("12", GameObject.Find ("record").GetComponent<Text> ().text);
		var first = GameObject.Find ("00").transform;
		// Rounding to two places lets the positions be compared with 1.33f and 3.33f.
		Assert.Equal ((1.33f, -9f, 0.5f), ((float) Math.Round (first.position.x, 2), first.position.y, first.localScale.x));
		Assert.Equal ((3.33f, -7f), ((float) Math.Round (GameObject.Find ("11").transform.position.x, 2), GameObject.Find ("11").transform.position.y));
	}

	[Fact]
	public void Tap_flips_the_tile_and_its_neighbours_and_counts () {
		Engine.Open ();
		Type ("Game4");
		Assert.Contains ("sound: push_snd", Type ("11"));
		Assert.Equal ("01 10 11 12 21", Greens ());
		Assert.Equal ("1", GameObject.Find ("scr").GetComponent<Text> ().text);
		Assert.Equal ("red_but", GameObject.Find ("00").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("green_but", GameObject.Find ("11").GetComponent<SpriteRenderer> ().sprite.name);
	}

	[Fact]
	public void Corner_and_edge_taps_flip_only_neighbours_inside_the_board () {
		Engine.Open ();
		Type ("Game4");
		foreach (var (tap, greens) in new[] { ("00", "00 01 10"), ("33", "23 32 33"), ("30", "20 30 31"), ("13", "03 12 13 23") }) {
			Type (tap);
			Assert.Equal (greens, Greens ());
			// Tapping the same tile again flips the same tiles back, which leaves an all-red board
			// for the next case.
			Type (tap);
		}
	}

	[Fact]
	public void Solving_the_board_wins_and_sets_the_first_record () {
		Engine.Open ();
		Type ("Game4");
		var printed = Type (solution);
		Assert.NotNull (GameObject.Find ("itog_panel"));
		Assert.Contains ("sound: tada", printed);
		Assert.False (Music ());
		Assert.Equal ("10", PlayerPrefs.GetString ("RECORD_4"));
		Assert.NotNull (GameObject.Find ("new_rec"));
	}

	[Theory]
	[InlineData ("5", "5", false)]
	[InlineData ("20", "10", true)]
	public void A_later_win_replaces_only_a_higher_record (string record, string kept, bool shown) {
		Engine.Open ();
		PlayerPrefs.SetString ("RECORD_4", record);
		Type ("Game4");
		Type (solution);
		Assert.Equal ((kept, shown), (PlayerPrefs.GetString ("RECORD_4"), GameObject.Find ("new_rec") != null));
	}

	[Fact]
	public void Every_33rd_tap_shows_the_ad () {
		Engine.Open ();
		Type ("Game4");
		// Taps 1 to 32 show no ad; the assertion after the loop expects the ad on tap 33.
		for (int tap = 1; tap < 33; tap++) {
			Assert.DoesNotContain ("ad shown", Type ("00"));
		}
		Assert.Contains ("ad shown", Type ("00"));
		Assert.Equal (33, GameObject.Find ("Camera").GetComponent<generate> ().adsch);
	}

	[Fact]
	public void Game_menu_follows_and_flips_sound_and_music () {
		Engine.Open ();
		// Both are switched off on the title first, so the game scene must start from the saved
		// OFF values.
		Type ("Sound_Switch", "Music_Switch", "Game4");
		Assert.Equal (("snd_off", "msc_off", false), (Shown ("sound_button"), Shown ("music_button"), Music ()));
		Type ("Sound_Switch", "Music_Switch");
		Assert.Equal (("snd_on", "ON"), (Shown ("sound_button"), PlayerPrefs.GetString ("SOUND")));
		Assert.Equal (("msc_on", "ON", true), (Shown ("music_button"), PlayerPrefs.GetString ("MUSIC"), Music ()));
	}

	[Fact]
	public void Game_menu_Quit_goes_back_to_the_title () {
		Engine.Open ();
		Type ("Game4", "Quit");
		Assert.Equal ("title", UnityEngine.SceneManagement.SceneManager.loaded);
		// On the game menu, Quit loads the title scene and does not end the program.
		Assert.False (Application.quitting);
	}

	[Fact]
	public void Sound_that_is_missing_or_not_ON_plays_nothing () {
		Engine.Open ();
		// Removes the SOUND key that the first launch wrote, to test a missing key. The lowercase
		// "on" below then tests a value that is not exactly "ON".
		PlayerPrefs.DeleteAll ();
		Assert.DoesNotContain ("sound:", Type ("Game4", "SndPlay", "11"));
		PlayerPrefs.SetString ("SOUND", "on");
		Assert.DoesNotContain ("sound:", Type ("SndPlay", "11"));
	}
}
