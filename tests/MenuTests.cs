/*
 * HostTest gives each test a first run: it deletes the prefs file and restores the statics a new
 * process would have, and its Start builds the host scene and runs one frame. Do sends a command
 * through Host.Do with the console captured and keeps the printed text as the screen. Click finds
 * a button of a given style in that text and clicks just inside it. A click runs two frames, so
 * its text holds everything both frames printed plus the second frame's draws. MenuTests drives
 * main_menu and store through these helpers and checks printed calls, stored prefs and drawn
 * positions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host's own scene with typed commands, as a player would.
public class HostTest
{
	/// <summary>
	/// Holds the last command's whole output. Click reads buttons from it, so it must follow a
	/// command whose frame drew them.
	/// </summary>
	internal string screen = "";

	// A first run: no stored progress or settings, and a fresh process's statics.
	public HostTest()
	{
		// File.Delete does not throw when the file is absent, so a test needs no prefs file to
		// start.
		File.Delete("playerprefs.txt");
		main_menu.isSessionStart = false;
		GameManager.level_no = 0;
		purchase_succeeded.should_show_ads = true;
	}

	internal string Start()
	{
		Host.Build();
		// This one frame runs Awake and Start for every script in the new scene and draws its
		// first screen.
		return Do("wait 0.1");
	}

	internal string Do(string command)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		Host.Do(command);
		return screen = output.ToString();
	}

	// Clicks inside the n-th drawn button of that style on the screen last printed.
	internal string Click(string style, int n = 0)
	{
		// Draw lines read as button, style, x, y, w, h. The space after the style keeps
		// hot_games_btn from matching hot_games_btn0. ElementAt throws when fewer than n+1 such
		// buttons were drawn.
		var p = screen.Split('\n').Where(l => l.StartsWith($"button {style} ")).ElementAt(n).Split(' ');
		// Clicks one pixel in from the scaled top-left corner, so a button at 384 0 is clicked at
		// 385 1.
		return Do($"click {float.Parse(p[2]) + 1} {float.Parse(p[3]) + 1}");
	}
}

public class MenuTests : HostTest
{

	[Fact]
	public void Start_asks_for_a_banner_logs_once_and_seeds_progress()
	{
		PlayerPrefs.SetString("Sound", "yes");
		var first = Start();
		Assert.Contains("ShowBanner", first);
		Assert.Contains("StartSession", first);
		Assert.Contains("LogScreen MainMenu", first);
		Assert.Equal(1, PlayerPrefs.GetInt("levels_unlocked"));
		Assert.True(Enumerable.Range(0, 5).All(i => PlayerPrefs.HasKey("shield_" + i)));
		Assert.True(GameManager1.isSoundMute);
		Assert.False(GameManager1.isMusicMute);
		// A rebuild in the same process logs no second session; only the constructor resets
		// main_menu.isSessionStart.
		Assert.DoesNotContain("StartSession", Start());
	}

	[Fact]
	public void Main_screen_buttons_click_and_do_their_job()
	{
		Start();
		Assert.Contains("Play click\nOpenURL http://www.studio.example/privacypolicy.html", Click("privacy_btn"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app.main", Click("rate_us_btn"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=0000000000000000000", Click("more_games_btn"));
		Assert.Contains("Play click\nShare sheet", Click("share_btn"));
		Assert.Contains("button sound_btn", Click("settings_btn"));
		Click("back_btn");
		var quit = Click("close_btn");
		Assert.Contains("Play click\nShowAd", quit);
		Assert.Contains("button yes_btn", quit);
	}

	[Fact]
	public void Settings_mute_sound_and_music_also_after_a_restart()
	{
		Start();
		Click("settings_btn");
		Click("sound_btn");
		Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
		Assert.Contains("Mute music on", Click("music_btn"));
		Assert.Equal("yes", PlayerPrefs.GetString("Music"));
		// Sound is now muted, so the back button's click plays nothing.
		Assert.DoesNotContain("Play click", Click("back_btn"));

		var restarted = Start();
		Assert.Contains("Mute music on", restarted);
		// Awake reads Music=yes and Start mutes the source before Play, so Play prints nothing.
		Assert.DoesNotContain("Play music", restarted);
		Assert.DoesNotContain("Play click", Click("settings_btn"));
		Click("sound_btn");
		Assert.Equal("no", PlayerPrefs.GetString("Sound"));
		Assert.Contains("Play click\nMute music off", Click("music_btn"));
		Assert.Equal("no", PlayerPrefs.GetString("Music"));
	}

	[Fact]
	public void Quit_dialog_quits_closes_and_opens_its_links()
	{
		Start();
		Click("close_btn");
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio", Click("quit_more_games_btn"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app.main", Click("quit_rate_us_btn"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app.one", Click("hot_games_btn0"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app.two", Click("hot_games_btn1"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app.three", Click("hot_games_btn2"));
		Assert.Contains("Play click\nQuit", Click("yes_btn"));
		Assert.Contains("button play_btn", Click("no_btn"));
	}

	[Fact]
	public void Missions_open_by_progress_and_lead_to_their_levels()
	{
		PlayerPrefs.SetInt("levels_unlocked", 11);
		Start();
		var missions = Click("play_btn");
		Assert.Contains("button mission_selection_btn1", missions);
		Assert.Single(missions.Split('\n'), l => l.StartsWith("button missionb_selection_locked_btn"));
		// A locked mission still clicks but leaves the mission screen up, as the next check on
		// screen shows.
		Assert.Equal("Play click", Click("missionb_selection_locked_btn").Split('\n')[0]);
		Assert.Contains("button mission_selection_btn1", screen);
		var levels = Click("mission_selection_btn1");
		Assert.Contains("ShowAd", levels);
		Assert.Single(levels.Split('\n'), l => l.StartsWith("button level_btn "));
		Assert.Contains("label 1 ", levels);
		Assert.Contains("button mission_selection_btn0", Click("back_btn"));
		Assert.Contains("button play_btn", Click("back_btn"));
	}

	[Fact]
	public void Unlock_bounds_of_missions_and_levels()
	{
		PlayerPrefs.SetInt("levels_unlocked", 10);
		Start();
		Assert.DoesNotContain("button mission_selection_btn1", Click("play_btn"));
		var levels = Click("mission_selection_btn0");
		// At 10 unlocked, the second mission stays shut and all ten level buttons of the first are
		// open; 11 opens the second mission's first level.
		Assert.Equal(10, levels.Split('\n').Count(l => l.StartsWith("button level_btn ")));
	}

	[Fact]
	public void Levels_lead_to_the_store_whose_play_loads_the_picked_level()
	{
		PlayerPrefs.SetInt("levels_unlocked", 11);
		Start();
		Click("play_btn");
		Click("mission_selection_btn1");
		Assert.DoesNotContain("store_play_btn", Click("level_locked_btn"));
		Assert.Contains("button store_play_btn", Click("level_btn"));
		// The second mission's first level is level 11.
		Assert.Equal(11, GameManager.level_no);
		var loading = Click("store_play_btn");
		Assert.Contains("Play click\nShowInterstitial\nLoadLevelAsync 1", loading);
		Assert.EndsWith("label Loading... 940 520 0 0\n", loading);
		Assert.Equal(11, GameManager.level_no);
		// LoadLevelAsync destroys with a 0.1 s delay, which is one frame. A click runs two frames,
		// so the menu's removal shows in the same output.
		Assert.Contains("Destroy menu", loading);
		// ana_obj outlives the load, so it was marked kept before the load.
		Assert.NotNull(GameObject.FindGameObjectWithTag("ana_obj"));
	}

	[Fact]
	public void Store_play_falls_back_to_the_highest_level_once_level_selection_is_closed()
	{
		PlayerPrefs.SetInt("levels_unlocked", 11);
		Start();
		Click("play_btn");
		Click("mission_selection_btn0");
		Click("level_btn");
		Assert.Equal(1, GameManager.level_no);
		Do("esc");
		Click("store_play_btn");
		Assert.Equal(11, GameManager.level_no);
	}

	[Fact]
	public void Escape_closes_panels_then_toggles_the_quit_dialog()
	{
		Start();
		Click("settings_btn");
		Assert.Contains("button play_btn", Do("esc"));
		Click("play_btn");
		Click("mission_selection_btn0");
		Assert.Contains("button play_btn", Do("esc"));
		Click("play_btn");
		Assert.Contains("button play_btn", Do("esc"));
		var quit = Do("esc");
		Assert.StartsWith("ShowAd", quit);
		Assert.Contains("button yes_btn", quit);
		Assert.StartsWith("ShowAd", Do("esc"));
		Assert.Contains("button play_btn", screen);
	}

	[Fact]
	public void Without_ads_the_main_buttons_sit_on_the_bottom_edge()
	{
		purchase_succeeded.should_show_ads = false;
		var main = Start();
		foreach (var b in new[] { "play_btn", "settings_btn", "rate_us_btn", "share_btn", "more_games_btn" })
			Assert.Matches($"button {b} \\d+ 972 180 108", main);
		Assert.Contains("button privacy_btn 384 0 ", main);
	}
}
