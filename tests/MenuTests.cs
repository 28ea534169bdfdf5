using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	string screen = "";

	// A first run: no stored progress or settings, and a fresh process's statics.
	public MenuTests()
	{
		File.Delete("playerprefs.txt");
		main_menu.isSessionStart = false;
		GameManager.level_no = 0;
		purchase_succeeded.should_show_ads = true;
	}

	internal string Start()
	{
		Host.Build();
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
		var p = screen.Split('\n').Where(l => l.StartsWith($"button {style} ")).ElementAt(n).Split(' ');
		return Do($"click {float.Parse(p[2]) + 1} {float.Parse(p[3]) + 1}");
	}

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
		Assert.DoesNotContain("StartSession", Start());
	}
}
