// Missions: fleets and waves, the player's ship and controls, weapons, hits, enemies, aircraft,
// the report, effects, minimap and shield.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class battle_tests
{
	/// <summary>
	/// The loop ends only once game.enemies() comes back empty. A wave that keeps an enemy alive
	/// would therefore hang the test.
	/// </summary>
	static void kill_all_waves()
	{
		while (game.enemies().Any())
		{
			foreach (hp_con e in game.enemies()) e.GetDamage(e.cur_hp);
			// The 2.5 seconds give the next wave time to appear before the loop checks
			// game.enemies() again.
			Engine.run(2.5f);
		}
	}

	[Fact]
	public void a_fleet_grows_with_the_mission_and_ends_in_a_boss_at_6_and_12()
	{
		game.start("ingame");
		ship_born born = Object.FindObjectOfType<ship_born>();
		// Each argument pair is checked against a fixed fleet. (2, 1) gives four ships of id 2 and
		// no boss.
		Assert.Equal(new[] { 2, 2, 2, 2 }, born.solve_ai(2, 1));
		int[] boss = born.solve_ai(2, 6);
		// At 6 the fleet has 4 + 2 + 1 + 1 = 8 entries. The last is the boss id 6, and every other
		// id lies in 2 to 3.
		Assert.Equal(4 + 2 + 1 + 1, boss.Length);
		Assert.Equal(6, boss[^1]);
		Assert.All(boss[..^1], id => Assert.InRange(id, 2, 3));
		// At (4, 12) the fleet has 6 + 4 + 1 + 1 = 12 entries, ending in boss id 8, with the rest
		// in 5 to 7.
		int[] hard = born.solve_ai(4, 12);
		Assert.Equal(6 + 4 + 1 + 1, hard.Length);
		Assert.Equal(8, hard[^1]);
		Assert.All(hard[..^1], id => Assert.InRange(id, 5, 7));
	}

	[Fact]
	public void a_mission_sends_its_last_wave_when_the_first_is_sunk_and_counts_kills()
	{
		ingame g = game.mission(1, 2, 0);
		// This mission starts with one ship on the water, and the label counts kills out of 4 = 1
		// + 3 for the later wave.
		Assert.Single(game.enemies());
		Assert.Equal("0 / 4", g.mission_uilabel.text);
		hp_con first = game.enemies()[0];
		first.GetDamage(first.cur_hp);
		Engine.run(0.1f);
		Assert.Equal("1 / 4", g.mission_uilabel.text);
		Assert.Equal("dead", first.tag);
		// Two more seconds bring the three ships of the last wave, all placed between z 150 and
		// 200.
		Engine.run(2f);
		Assert.Equal(3, game.enemies().Length);
		Assert.All(game.enemies(), e => Assert.InRange(e.transform.position.z, 150f, 200f));
		// After three more seconds the sunk ship has dropped below y -4.
		Engine.run(3f);
		Assert.True(first.transform.position.y < -4f);
	}

	[Fact]
	public void winning_pays_its_reward_once_raises_progress_and_offers_double_and_next()
	{
		ingame g = game.mission(0, 6, 0, ("money", 100));
		// The mission starts with money 100. After all six ships are sunk, the 8 seconds let the
		// report show up.
		kill_all_waves();
		Assert.Equal("6 / 6", g.mission_uilabel.text);
		Engine.run(8f);
		// Money is 2650 = 100 + 2550, so the reward is paid once.
		Assert.Equal("2550", g.rewards_uilabel.text);
		Assert.Equal(2650, PlayerPrefs.GetInt("money"));
		Assert.Equal(6, PlayerPrefs.GetInt("mission"));
		Assert.True(g.win_mark.activeSelf);
		Assert.True(g.BtnDoubleObj.activeSelf && g.BtnNextObj.activeSelf);
		// Double shows 5100 and adds another 2550, giving 5200. It then hides its own button so it
		// cannot be used twice.
		Assert.True(scenes.click("double"));
		Assert.Equal("5100", g.rewards_uilabel.text);
		Assert.Equal(5200, PlayerPrefs.GetInt("money"));
		Assert.False(g.BtnDoubleObj.activeSelf);
		Assert.Equal(50, g.rewards_count(0));
		// The scene becomes mainbar only after the 1.1 seconds run below, not at the click.
		Assert.True(scenes.click("next"));
		Engine.run(1.1f);
		Assert.Equal("mainbar", Engine.scene);
	}

	[Fact]
	public void the_players_death_fails_the_mission_and_goes_back_to_the_menu()
	{
		ingame g = game.mission(1, 3, 0);
		hp_con player = game.player();
		player.GetDamage(player.cur_hp);
		// After the player's ship sinks, 8 seconds bring the lose mark. Three more seconds return
		// to mainbar, so 11 seconds in all.
		Engine.run(8f);
		Assert.True(g.lose_mark.activeSelf);
		Assert.Equal(150, PlayerPrefs.GetInt("money"));
		Assert.Equal(0, PlayerPrefs.GetInt("mission"));
		Assert.False(g.BtnDoubleObj.activeSelf);
		Engine.run(3f);
		Assert.Equal("mainbar", Engine.scene);
	}

	[Fact]
	public void quit_leaves_the_battle_for_the_menu()
	{
		game.mission(0, 1, 0);
		Assert.True(scenes.click("quit"));
		// is_mission is cleared at the click, but the scene changes only after the 3.1 seconds
		// that follow.
		Assert.False(ingame.is_mission);
		Engine.run(3.1f);
		Assert.Equal("mainbar", Engine.scene);
	}

	[Fact]
	public void the_player_ship_takes_its_upgrades_and_the_camera_and_buttons_bind_to_it()
	{
		// Ship 4 is started with speed, armor and reload upgrade levels 3, 2 and 1 set beforehand.
		// The expected speed, hp and reload follow from these levels.
		game.mission(0, 1, 4, ("shiplv4speed", 3), ("shiplv4armor", 2), ("shiplv4reload", 1));
		hp_con player = game.player();
		ship_con ship = player.GetComponent<ship_con>();
		Assert.Equal(8f * 1.21f, ship.max_ship_speed, 3);
		Assert.Equal(40f, ship.ship_damage, 3);
		Assert.Equal(342, player.max_hp);
		Assert.Equal(1.3f * 0.93f, ship.ship_reload, 3);
		Assert.Equal((3, 3), (ship.missile_count, ship.sheild_count));
		Assert.Equal(8, player.gameObject.layer);
		Assert.False(player.GetComponent<ai_con>().enabled);
		Assert.Same(ship, Camera.main.GetComponent<cam_con>().ship_con);
		Assert.True(game.active("fire") && game.active("missile") && game.active("sheild"));
		Assert.Equal("3", Engine.find("sheild_count").GetComponent<UILabel>().text);
		// Two presses of q in a row take the shield count only from 3 to 2.
		Program.command("key q");
		Program.command("key q");
		Assert.Equal(2, ship.sheild_count);
		// Ship 4 carries a single plane, which belongs to the player's ship and shares its layer
		// 8.
		air_ai plane = Assert.Single(game.all<air_ai>());
		Assert.Same(player.gameObject, plane.mother);
		Assert.Equal(8, plane.gameObject.layer);
	}

	[Fact]
	public void keys_move_the_ship_away_from_the_camera_which_follows_and_shakes_on_fire_even_after_a_mistyped_touch()
	{
		game.mission(0, 1, 0);
		ship_con ship = game.player().GetComponent<ship_con>();
		Transform cam = Camera.main.transform;
		Assert.Equal("Main Camera: active at (0.0, 3.0, -8.0)\n", game.output(() => Program.command("show Main Camera")));
		// A touch with an unknown phase throws. The commands that follow must still drive the
		// ship.
		Assert.Throws<System.ArgumentException>(() => Program.command("touch 1 1 sideways"));
		Program.command("axis Vertical 1");
		Engine.run(3f);
		Assert.True(ship.transform.position.z > 2f);
		// After 3 seconds forward, the camera is still 8 units, to one decimal, from the point 3
		// above the ship.
		Assert.Equal(8f, Vector3.Distance(cam.position, ship.transform.position + new Vector3(0f, 3f, 0f)), 1);
		Program.command("key space");
		// Firing sets shake at once. Within 0.3 seconds it has cleared.
		Assert.True(Camera.main.GetComponent<cam_con>().shake);
		Engine.run(0.3f);
		Assert.False(Camera.main.GetComponent<cam_con>().shake);
	}

	[Fact]
	public void on_a_phone_a_touch_on_the_left_moves_the_ship_and_on_the_right_turns_the_camera()
	{
		game.start("ingame");
		// Setting control to 1 after the scene starts, then running a second, switches the input
		// to touches.
		PlayerPrefs.SetFloat("control", 1f);
		Engine.run(1f);
		ship_con ship = game.player().GetComponent<ship_con>();
		// A touch at x 200 dragged up by 200 pixels is on the left half, so it drives the ship
		// forward past z 1.
		Program.command("touch 200 200 began");
		Program.command("touch 200 400 moved");
		Engine.run(2f);
		Assert.True(ship.transform.position.z > 1f);
		Program.command("touch 200 400 ended");
		// After the finger lifts and 20 seconds pass, the ship moves less than 0.1 in the next
		// second, so it has come to rest.
		Engine.run(20f);
		Vector3 let_go = ship.transform.position;
		Engine.run(1f);
		Assert.True(Vector3.Distance(let_go, ship.transform.position) < 0.1f);
		// A drag on the right half, from x 1000 to 900, turns the camera until its forward has x
		// below -0.3.
		Program.command("touch 1000 300 began");
		Program.command("touch 900 300 moved");
		Assert.True(Camera.main.transform.forward.x < -0.3f);
	}

	[Fact]
	public void on_ship_0_fire_missile_and_shield_each_act_once_and_hide_their_buttons_for_a_time()
	{
		game.mission(0, 1, 0);
		ship_con ship = game.player().GetComponent<ship_con>();
		Assert.True(game.active("fire") && game.active("missile") && game.active("sheild"));
		Assert.Equal("1", Engine.find("sheild_count").GetComponent<UILabel>().text);
		Assert.True(scenes.click("fire"));
		// One click fires exactly one shell on the player's layer 8.
		Assert.Single(game.shells(8));
		Assert.False(game.active("fire"));
		// Calling player_fire while the fire button is hidden adds no second shell. The button
		// comes back by 1.6 seconds.
		ship.player_fire();
		Assert.Single(game.shells(8));
		Engine.run(1.6f);
		Assert.True(game.active("fire"));

		GameObject nearest = game.enemies().OrderBy(e => Vector3.Distance(e.transform.position, ship.transform.position)).First().gameObject;
		Assert.True(scenes.click("missile"));
		Assert.Equal(0, ship.missile_count);
		// The single missile is the shell that has a target, and that target is the enemy nearest
		// the ship at the click.
		Assert.Same(nearest, game.shells(8).Single(s => s.target).target);
		// The missile button is still hidden at 4.4 seconds and shows again by 4.6.
		Engine.run(4.4f);
		Assert.False(game.active("missile"));
		Engine.run(0.2f);
		Assert.True(game.active("missile"));

		Assert.True(scenes.click("sheild"));
		Assert.Equal("0", Engine.find("sheild_count").GetComponent<UILabel>().text);
		Assert.True(ship.in_sheild && ship.sheild_con.sheild_obj.activeSelf);
		// With the only shield used, q leaves the count at 0 rather than going below it.
		Program.command("key q");
		Assert.Equal(0, ship.sheild_count);
		Engine.run(5.1f);
		Assert.False(ship.in_sheild || ship.sheild_con.sheild_obj.activeSelf);
		Assert.False(game.active("sheild"));
		// With no shields left, the button stays hidden both at 5.1 seconds and 2 seconds later.
		Engine.run(2f);
		Assert.False(game.active("sheild"));
	}

	[Fact]
	public void shells_hit_the_other_side_in_stages_and_a_shield_stops_them()
	{
		ingame g = game.mission(0, 1, 0);
		hp_con enemy = game.enemies()[0], player = game.player();
		// The enemy is placed 40 units straight ahead, so one player shot reaches it within the
		// second.
		enemy.transform.position = new Vector3(0f, 0f, 40f);
		ParticleEmitter small = Engine.find("explosion_small").GetComponent<ParticleEmitter>();
		player.GetComponent<ship_con>().player_fire();
		Engine.run(1f);
		Assert.Equal(0, enemy.cur_hp);
		Assert.Equal(1, small.emitted);
		Assert.Equal("1 / 2", g.mission_uilabel.text);
		Assert.Equal(100, player.cur_hp);

		// From 100 hp, the first 40 damage leaves 60 and turns on the small smoke. The second
		// leaves 20 and swaps it for the big smoke.
		player.GetDamage(40);
		Assert.True(player.smork_small.GetComponent<ParticleEmitter>().emit);
		player.GetDamage(40);
		Assert.False(player.smork_small.GetComponent<ParticleEmitter>().emit);
		Assert.True(player.smork_big.GetComponent<ParticleEmitter>().emit);

		// The 2.2 seconds bring the next wave. Its ship is set 40 units ahead and made to fire
		// pattern i back at the player, with damage 30.
		player.ship_con.in_sheild = true;
		Engine.run(2.2f);
		ship_con last = game.enemies()[0].ship_con;
		last.transform.position = new Vector3(0f, 0f, 40f);
		last.weapon_con.do_weapon_i(0, -Vector3.forward, 50f, 30f, 1);
		Engine.run(1f);
		// Under the shield the player keeps 20 hp, and the shield's hit effect has fired once.
		Assert.Equal(20, player.cur_hp);
		Assert.Equal(1, Engine.find("hit_sheild").GetComponent<ParticleEmitter>().emitted);
	}

	[Fact]
	public void an_enemy_fires_at_the_player_and_a_boss_also_fires_spreads()
	{
		game.mission(0, 6, 0);
		hp_con player = game.player();
		Engine.run(4.5f);
		paodan_con shot = game.shells(9).First();
		Vector3 to_player = player.transform.position - shot.transform.position;
		to_player.y = 0f;
		// A dot product above 0.99 puts the shell's heading within about 8.1 degrees of the flat
		// direction to the player.
		Assert.True(Vector3.Dot(shot.transform.forward, to_player.normalized) > 0.99f);
		Assert.True(game.enemies().All(e => e.transform.position.z < 110f));

		// Kills the first wave, waits for the boss wave and then sinks everything but the boss.
		kill_all_waves_but_the_boss();
		ai_con boss = game.enemies().Single().GetComponent<ai_con>();
		Assert.True(boss.is_boss);
		// The boss has level 26, scale 1.5, 300 hp and its own plane.
		Assert.Equal(26, boss.ai_level);
		Assert.Equal(1.5f, boss.transform.localScale.x);
		Assert.Equal(300, boss.GetComponent<hp_con>().max_hp);
		Assert.Same(boss.gameObject, Assert.Single(game.all<air_ai>()).mother);
		// Old enemy shells are destroyed first, so the more than three shells counted after 3
		// seconds are new spreads.
		foreach (paodan_con p in game.shells(9)) Object.Destroy(p.gameObject);
		Engine.run(3f);
		Assert.True(game.shells(9).Length > 3);
	}

	static void kill_all_waves_but_the_boss()
	{
		foreach (hp_con e in game.enemies()) e.GetDamage(e.cur_hp);
		// The 2.1 seconds give the boss wave time to appear before the non-boss ships are sunk.
		Engine.run(2.1f);
		foreach (hp_con e in game.enemies().Where(e => !e.GetComponent<ai_con>().is_boss)) e.GetDamage(e.cur_hp);
	}

	[Fact]
	public void aircraft_chase_and_hit_the_nearest_enemy_come_back_after_dying_and_die_with_their_carrier()
	{
		game.mission(0, 1, 4);
		air_ai plane = game.all<air_ai>().Single();
		hp_con enemy = game.enemies()[0];
		enemy.transform.position = new Vector3(0f, 0f, 60f);
		enemy.GetComponent<ai_con>().enabled = false;
		enemy.max_hp = enemy.cur_hp = 1000;
		// Runs up to 40 steps of half a second, 20 seconds in all, and stops as soon as the plane
		// has done any damage.
		for (int i = 0; i < 40 && enemy.cur_hp == 1000; i++) Engine.run(0.5f);
		Assert.Same(enemy.gameObject, plane.enemy);
		Assert.True(enemy.cur_hp < 1000);

		// A dead plane loses its collider and gets the tag dead. After 5.1 seconds its tag is air
		// again.
		plane.GetDamage(plane.cur_hp);
		Assert.False(plane.GetComponent<Collider>().enabled);
		Assert.Equal("dead", plane.tag);
		Engine.run(5.1f);
		Assert.Equal("air", plane.tag);
		// Copies an enemy shell onto the plane's spot on enemy layer 9 with damage 10. One frame
		// later the plane has lost exactly 10 hp.
		GameObject shell = Object.Instantiate(enemy.GetComponent<ship_con>().weapon_con.ammo_type_all[0], plane.transform.position, Quaternion.identity);
		shell.layer = 9;
		shell.GetComponent<paodan_con>().damage = 10;
		shell.SetActive(true);
		Engine.frame();
		Assert.Equal(plane.max_hp - 10f, plane.cur_hp);

		// Sinking the carrier with 10000 damage also kills its plane within 7 seconds.
		game.player().GetDamage(10000);
		Engine.run(7f);
		Assert.True(plane.cur_hp <= 0f);
	}

	[Fact]
	public void each_weapon_pattern_fires_its_shells_at_its_angles_with_the_ships_layer_damage_and_speed()
	{
		game.start("ingame");
		Engine.run(0.5f);
		weapon_con gun = game.player().GetComponent<ship_con>().weapon_con;
		// Each pattern should fire dirs × each shells, each dirs-th step of angle apart. For
		// example, c gives 5 × 4 = 20 shells at yaws 0, 18, 36, 54 and 72, four of each.
		var patterns = new (string name, int dirs, int each, float angle)[]
		{
			("a", 9, 1, 360f), ("b", 6, 6, 360f), ("c", 5, 4, 90f), ("d", 30, 1, 180f), ("e", 1, 10, 0f),
			("f", 1, 1, 354f), ("g", 1, 1, 0f), ("h", 6, 6, 360f), ("i", 1, 1, 0f),
		};
		foreach (var p in patterns)
		{
			// Each pattern is called by name through reflection with damage 25 and speed 40. A
			// pattern that returns an IEnumerator fires over time, so it is started as a
			// coroutine.
			object fired = typeof(weapon_con).GetMethod("do_weapon_" + p.name).Invoke(gun, new object[] { 0, Vector3.forward, 40f, 25f, 1 });
			if (fired is IEnumerator routine) gun.StartCoroutine(routine);
			var seen = new System.Collections.Generic.HashSet<paodan_con>(game.shells(8));
			// Shells are gathered over 150 frames, because patterns that fire over time add shells
			// on later frames.
			for (int f = 0; f < 150; f++)
			{
				Engine.frame();
				seen.UnionWith(game.shells(8));
			}
			// Rounding then taking modulo 360 turns a yaw of 360 into 0, so that it matches the
			// expected 0.
			float[] yaws = seen.Select(s => (float)System.Math.Round(s.transform.eulerAngles.y) % 360f).OrderBy(y => y).ToArray();
			// Integer division k / each repeats each angle each times. Pattern f instead expects
			// every shell at 354.
			float[] expected = Enumerable.Range(0, p.dirs * p.each).Select(k => p.name == "f" ? p.angle : p.angle * (k / p.each) / p.dirs).ToArray();
			Assert.True(expected.SequenceEqual(yaws), p.name + ": " + string.Join(" ", yaws));
			// Every shell carries damage 25, and its speed may exceed the 40 passed in but not 52.
			Assert.All(seen, s => Assert.True(s.damage == 25 && s.speed >= 40f && s.speed <= 52f));
			// The shells are destroyed and one frame is run, so the next pattern's count starts
			// from none.
			foreach (paodan_con s in seen) Object.Destroy(s.gameObject);
			Engine.frame();
		}
	}

	[Fact]
	public void a_sinking_ship_leaves_its_explosion_and_smoke_and_hits_flash()
	{
		game.mission(0, 1, 0);
		Assert.All(new[] { "explosion_big", "explosion_mid", "smoke_big", "smoke_trail", "spark" }, n => Assert.False(game.active(n)));
		Assert.True(game.active("explosion_small") && game.active("hit_small") && game.active("hit_sheild"));
		hp_con enemy = game.enemies()[0];
		enemy.GetDamage(enemy.cur_hp);
		// One sinking leaves one active mid explosion, one active big smoke and ten active smoke
		// trails.
		Assert.Single(game.all<Transform>(), t => t.name == "explosion_mid(Clone)" && t.gameObject.activeSelf);
		Assert.Single(game.all<Transform>(), t => t.name == "smoke_big(Clone)" && t.gameObject.activeSelf);
		Assert.Equal(10, game.all<Transform>().Count(t => t.name == "smoke_trail(Clone)" && t.gameObject.activeSelf));
	}

	[Fact]
	public void the_minimap_marks_enemy_ships_where_it_sees_them_and_the_boss_mark_follows_the_boss()
	{
		game.mission(0, 6, 0);
		kill_all_waves_but_the_boss();
		Engine.run(0.6f);
		mark_con map = Object.FindObjectOfType<mark_con>();
		Camera view = map.GetComponent<Camera>();
		GameObject boss = game.enemies().Single().gameObject;
		// The boss is moved to (30, 0, 90) before the frame that places the marks.
		boss.transform.position = new Vector3(30f, 0f, 90f);
		Engine.frame();
		void seen_at(GameObject mark, GameObject ship)
		{
			Vector3 a = view.WorldToViewportPoint(mark.transform.position), b = view.WorldToViewportPoint(ship.transform.position);
			// Each mark sits at depth 0.35 in the minimap camera's view and within 0.01 of its
			// ship on screen.
			Assert.Equal(0.35f, a.z, 3);
			Assert.True(new Vector3(a.x - b.x, a.y - b.y, 0f).magnitude < 1e-2f);
		}
		for (int i = 0; i < map.all_ship.Length; i++)
		{
			// Marks of ships not on layer 9 stay at local position zero.
			if (map.all_ship[i].layer != 9) Assert.Equal(Vector3.zero, map.enemy_mark_all[i].transform.localPosition);
			else seen_at(map.enemy_mark_all[i], map.all_ship[i]);
		}
		seen_at(map.boss_mark, boss);
	}

	[Fact]
	public void the_shield_turns_about_its_ship_and_bobs_between_0_and_1()
	{
		game.start("ingame");
		Engine.run(1f);
		Transform shield = game.player().GetComponent<sheild_con>().sheild_obj.transform;
		float yaw = shield.eulerAngles.y;
		Engine.run(1f);
		// In one second the shield turns 20 degrees about its ship, checked to one decimal.
		Assert.Equal(20f, shield.eulerAngles.y - yaw, 1);
		// Its height follows cos(Time.time) × 0.5 + 0.5, which stays between 0 and 1.
		Assert.Equal(Mathf.Cos(Time.time) * 0.5f + 0.5f, shield.position.y, 3);
	}
}
