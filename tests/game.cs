// Shared steps: a fresh engine with the start program's scenes and saved values in memory.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class game
{
	/// <summary>
	/// Resets the engine and the static state that tests touch before the scene loads, so each test
	/// starts the same way whatever ran before it. Prefs are written before Engine.load, so they
	/// are in place when the scene starts. The random seed is fixed at 7 so picks and spawns repeat
	/// from run to run.
	/// </summary>
	public static void start(string scene, params (string key, int value)[] prefs)
	{
		Engine.reset();
		PlayerPrefs.use_file(null);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		AndroidJavaObject.billing_paid = false;
		AndroidJavaObject.calls.Clear();
		loading.showad = false;
		ingame.is_mission = false;
		ingame.player_ship_id = 0;
		meldano.ad_info_cache = null;
		meldano.showed_ad_id = null;
		meldano.last_show_time = 0f;
		meldano.not_first_launch = false;
		UnityEngine.Random.InitState(7);
		scenes.register();
		Engine.load(scene);
	}

	/// <summary>A mission picked on the menu, run until its first wave is out.</summary>
	public static ingame mission(int stage, int mission, int ship, params (string, int)[] prefs)
	{
		start("mainbar", prefs);
		ingame.player_ship_id = ship;
		// The mission button's index is stage * 12 + mission, so stage 0, mission 1 is button 1.
		// The Assert fails the test if no button was clicked.
		Assert.True(scenes.click("mission", stage * 12 + mission));
		// Four seconds of engine time cover the loading scene's one-second wait and the mission's
		// start before the ingame object is looked up.
		Engine.run(4f);
		return UnityEngine.Object.FindObjectOfType<ingame>();
	}

	public static T[] all<T>() { return Engine.all<T>(); }
	public static bool active(string name) { return Engine.find(name).activeInHierarchy; }
	public static hp_con player() { return all<hp_con>().First(h => h.is_player); }
	/// <summary>
	/// Only non-player hp_con objects still above zero hp count, so beaten enemies left in the
	/// scene are skipped.
	/// </summary>
	public static hp_con[] enemies() { return all<hp_con>().Where(h => !h.is_player && h.cur_hp > 0).ToArray(); }
	public static paodan_con[] shells(int layer)
	{
		// Only active shells on the given layer are returned, so inactive ones are skipped.
		return all<paodan_con>().Where(p => p.gameObject.activeInHierarchy && p.gameObject.layer == layer).ToArray();
	}

	/// <summary>What the game prints while act runs.</summary>
	public static string output(Action act)
	{
		// Console.Out is put back in finally, so a failing act does not leave later output
		// captured.
		TextWriter was = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		try { act(); }
		finally { Console.SetOut(was); }
		return text.ToString();
	}
}
