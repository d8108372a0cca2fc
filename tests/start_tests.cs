// The start program, the logo, tutorial, loading and menu scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class start_tests
{
	/// <summary>
	/// Feeds the input lines to Program.Main through stdin and returns everything it printed.
	/// </summary>
	static string run_program(string input)
	{
		Console.SetIn(new StringReader(input));
		return game.output(Program.Main);
	}

	[Fact]
	public void a_first_start_goes_through_the_tutorial_and_a_second_straight_to_the_menu()
	{
		game.start("logo");
		// The prefs file is deleted so the first run is a first start. The second run reads what
		// the first run saved and goes straight to the menu.
		File.Delete(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
		// A 45-second wait covers the tutorial, which hands over to loading at about 43.5 seconds
		// and to the menu a second later.
		string first = run_program("wait 2.1\nshow help_page0\npref control\nwait 45\nshow mainbar\n");
		Assert.Contains("help_page0: active", first);
		Assert.Contains("control = 1", first);
		Assert.Contains("mainbar: active", first);
		Assert.Contains("mainbar: active", run_program("wait 2.1\nshow mainbar\n"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void the_tutorial_shows_its_pages_in_time_over_a_demo_battle_then_the_menu()
	{
		game.start("help");
		// These are the start times in seconds of help_page0 to help_page6. Each step runs to half
		// a second past a start, minus the time already spent, and requires exactly one page to be
		// showing.
		float[] page_starts = { 0f, 4f, 9f, 13f, 25f, 31f, 37f };
		for (int k = 0; k < 7; k++)
		{
			Engine.run(page_starts[k] + 0.5f - Time.time);
			Assert.Equal(k, Enumerable.Range(0, 7).Single(i => game.active("help_page" + i)));
		}
		Assert.Equal(1, PlayerPrefs.GetInt("help"));
		Assert.Equal("ship5(Clone)", game.player().name);
		Assert.NotEmpty(game.all<air_ai>());
		Engine.run(43.5f - Time.time);
		Assert.Equal("loading", Engine.scene);
		Engine.run(1f);
		Assert.Equal("mainbar", Engine.scene);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void loading_waits_a_second_then_loads_the_scene_it_was_given()
	{
		game.start("loading");
		loading.levelname = "mainbar";
		// 0.9 seconds is short of the one-second wait, and 0.2 more passes it.
		Engine.run(0.9f);
		Assert.Equal("loading", Engine.scene);
		Engine.run(0.2f);
		Assert.Equal("mainbar", Engine.scene);
	}

	[Fact]
	public void the_menu_starts_the_mission_it_is_given_as_progress_counts_it()
	{
		game.start("mainbar");
		// Button 24 gives stage 1, mission 12, and button 25 gives stage 2, mission 1.
		Program.command("click mission 24");
		Program.command("wait 1.1");
		Assert.Equal("ingame", Engine.scene);
		Assert.True(ingame.is_mission);
		Assert.Equal((1, 12), (ingame.cur_stage, ingame.cur_mission));
		game.start("mainbar");
		// The click alone sets stage and mission, with no waiting needed.
		scenes.click("mission", 25);
		Assert.Equal((2, 1), (ingame.cur_stage, ingame.cur_mission));
	}

	[Fact]
	public void the_free_coin_label_counts_down_and_hides_once_coins_are_due()
	{
		game.start("mainbar");
		// With freetime ten seconds back the label still counts down. With it thirty seconds back
		// the coins are due, so the label reads 0 and hides while the free coin button shows.
		PlayerPrefs.SetString("freetime", DateTime.Now.AddSeconds(-10).ToString());
		Engine.run(1.1f);
		UILabel label = Engine.find("free_coin_label").GetComponent<UILabel>();
		Assert.Contains(label.text, new[] { "FREE COINS IN:10 s", "FREE COINS IN:9 s" });
		Assert.True(label.gameObject.activeSelf);
		PlayerPrefs.SetString("freetime", DateTime.Now.AddSeconds(-30).ToString());
		Engine.run(1f);
		Assert.Equal("FREE COINS IN:0 s", label.text);
		Assert.False(label.gameObject.activeSelf);
		Assert.True(game.active("free_coin_button"));
	}
}
