// What the engine would load from scene files: each scene's objects, components and inspector
// values, built in code from the game's classes, with blank placeholders for art and sound.
using UnityEngine;

/// <summary>A UI button: a click sends its message to the target, with the number given.</summary>
public class button : MonoBehaviour
{
	/// <summary>
	/// The object that receives message through SendMessage when the button is clicked.
	/// </summary>
	public GameObject target;
	public string message;
}

public static class scenes
{
	/// <summary>
	/// The names are the scene names that Engine.load and Application.LoadLevel use.
	/// </summary>
	public static void register()
	{
		Engine.register("logo", () => make("logo").AddComponent<logo>());
		Engine.register("loading", () => make("loading").AddComponent<loading>());
		Engine.register("mainbar", build_mainbar);
		// Wrapped in a lambda because build_battle returns its ingame, and a method group that
		// returns a value does not convert to Action.
		Engine.register("ingame", () => build_battle());
		Engine.register("help", build_help);
	}

	/// <summary>A finger on the active button name: its handler gets n where it takes a number.</summary>
	public static bool click(string name, int? n = null)
	{
		// GameObject.Find skips objects that are inactive in the hierarchy, so a button under a
		// hidden parent such as "buttons" or "report" gives false until that parent is shown.
		GameObject o = GameObject.Find(name);
		button b = o ? o.GetComponent<button>() : null;
		if (!b) return false;
		// With n null, Engine.call gives a handler that takes an int the default 0.
		b.target.SendMessage(b.message, n);
		return true;
	}

	/// <summary>
	/// The tag and parent are set before SetActive, so the object is already in its final place
	/// when any waking happens.
	/// </summary>
	static GameObject make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject o = new GameObject(name) { tag = tag };
		if (parent) o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}
	/// <summary>
	/// Each component gets its own new object, named as given.
	/// </summary>
	static T with<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return make(name, parent).AddComponent<T>();
	}
	static GameObject make_button(string name, GameObject target, string message, GameObject parent = null)
	{
		button b = with<button>(name, parent);
		b.target = target;
		b.message = message;
		return b.gameObject;
	}
	static GameObject hidden(string name, GameObject parent) { return make(name, parent, false); }

	/// <summary>
	/// Both the menu and the battle scenes build these objects, because Engine.load clears every
	/// object first. The music source is returned so the battle can give it to ingame.
	/// </summary>
	static AudioSource settings()
	{
		config_contrl config = with<config_contrl>("config");
		config.audiosource = with<AudioSource>("music", config.gameObject);
		config.lights = with<Light>("light", config.gameObject);
		with<PurchaseManager>("PurchaseManager");
		with<ADManager>("ADManager");
		return config.audiosource;
	}

	static void build_mainbar()
	{
		settings();
		mainbar menu = with<mainbar>("mainbar");
		menu.LoadDateObj = hidden("loading_overlay", menu.gameObject);
		// The mission handler is mainbar.ui_mission. "click mission 13" gives stage (13-1)/12 = 1
		// and mission (13-1)%12+1 = 1.
		make_button("mission", menu.gameObject, "ui_mission", menu.gameObject);
		iab_con shop = with<iab_con>("shop");
		shop.mainbar = menu;
		// Clone gives the shop an array of its own, so writing to shop.iab_id leaves
		// MyAdAndPayTool.PayId as it was.
		shop.iab_id = (string[])MyAdAndPayTool.PayId.Clone();
		shop.iab_button = make_button("iap", shop.gameObject, "ui_do_iap", shop.gameObject);
		shop.button_one_2499 = make_button("one_2499", shop.gameObject, "ui_do_iap", shop.gameObject);
		shop.button_one_9999 = make_button("one_9999", shop.gameObject, "ui_do_iap", shop.gameObject);
		shop.button_one_19999 = make_button("one_19999", shop.gameObject, "ui_do_iap", shop.gameObject);
		free_coin_con coins = with<free_coin_con>("free_coin");
		coins.mainbar = menu;
		coins.next_time_uilabel = with<UILabel>("free_coin_label", coins.gameObject);
		coins.free_coin_button = make_button("free_coin_button", coins.gameObject, "ui_free_coin", coins.gameObject);
		meldano ads = with<meldano>("menu_camera");
		ads.gameObject.AddComponent<Camera>();
		// The ad plane starts hidden, 10 units in front of the menu camera along z, with a
		// collider of radius 3.
		ads.ad_plane = hidden("ad_plane", ads.gameObject);
		ads.ad_plane.transform.localPosition = new Vector3(0f, 0f, 10f);
		ads.ad_plane.AddComponent<Renderer>();
		ads.ad_plane.AddComponent<Collider>().radius = 3f;
		ads.close_button = make("ad_close", ads.ad_plane);
		// The close button's position is local to the ad plane, so it sits up and to the right of
		// the plane's centre and 1 unit nearer the camera.
		ads.close_button.transform.localPosition = new Vector3(4.5f, 2.5f, -1f);
		ads.close_button.AddComponent<Collider>().radius = 0.8f;
	}

	static void build_help()
	{
		// The help scene is the whole battle scene with inhelp set, plus seven pages named
		// help_page0 to help_page6 under "help".
		build_battle().inhelp = true;
		help pages = with<help>("help");
		pages.help_all = new GameObject[7];
		for (int i = 0; i < 7; i++) pages.help_all[i] = make("help_page" + i, pages.gameObject);
	}

	static ingame build_battle()
	{
		AudioSource music = settings();
		explosion_manager fx = with<explosion_manager>("effects");
		// The tag is set after the component is added, so lookups by the "explo" tag find this
		// object only from here on.
		fx.gameObject.tag = "explo";
		fx.hit_sheild = effect("hit_sheild", fx);
		fx.hit_small = effect("hit_small", fx);
		fx.explosion_big = effect("explosion_big", fx);
		fx.explosion_mid = effect("explosion_mid", fx);
		fx.explosion_small = effect("explosion_small", fx);
		fx.smoke_big = effect("smoke_big", fx);
		fx.smoke_trail = effect("smoke_trail", fx);
		fx.smoke_trail_small = effect("smoke_trail_small", fx);
		fx.spark = effect("spark", fx);
		fx.hitsound = new AudioClip();
		fx.hitSound_b = new AudioClip();
		fx.sheildsound = new AudioClip();

		ship_born born = with<ship_born>("ship_born");
		born.ship_data = new ship_data { shipData = new ship_stats[9] };
		born.ship_all = new GameObject[9];
		born.aircraft_all = new GameObject[8];
		for (int id = 0; id < 9; id++)
		{
			// The stats grow with id, with integer division for the counts. Id 0 gives speed 6,
			// damage 20, armor 100, reload 1.5, 1 missile, 1 shield and 0 aircraft. Id 8 gives 10,
			// 60, 500, 1.1, 5, 5 and 3. Ids 0 to 3 carry no aircraft; id 4 carries 1.
			born.ship_data.shipData[id] = new ship_stats
			{
				ship_speed = 6f + id * 0.5f, ship_damage = 20f + id * 5f, ship_armor = 100f + id * 50f, ship_reload = 1.5f - id * 0.05f,
				ship_missile_count = id / 2 + 1, ship_sheild_count = id / 2 + 1, ship_aircraft_count = id < 4 ? 0 : id / 2 - 1,
			};
			born.ship_all[id] = ship("ship" + id);
			// Ids 1 to 8 fill aircraft_all[0] to [7], so all eight slots get a prefab and id 0 has
			// none.
			if (id > 0) born.aircraft_all[id - 1] = aircraft("aircraft" + id);
		}
		born.stage_info = new stage_info[5];
		// Stage s has at least 2+s ships of lowest type s: stage 4 gives 6 ships of type 4 or
		// higher.
		for (int s = 0; s < 5; s++) born.stage_info[s] = new stage_info { ship_count_low = 2 + s, ship_type_low = s };

		// A hidden root, so the fire, missile, shield and quit buttons stay out of
		// GameObject.Find, and cannot be clicked, until button_all is shown.
		GameObject buttons = hidden("buttons", null);
		cam_con cam = with<cam_con>("Main Camera");
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<Camera>();
		cam.transform.position = new Vector3(0f, 3f, -8f);
		cam.skybox_all = new[] { new Material() };
		cam.ship_born = born;
		cam.button_fire = make_button("fire", cam.gameObject, "do_fire", buttons);
		cam.button_missile = make_button("missile", cam.gameObject, "do_missile", buttons);
		cam.button_sheild = make_button("sheild", cam.gameObject, "do_sheild", buttons);
		cam.sheild_count_uilabel = with<UILabel>("sheild_count", buttons);

		mark_con map = with<mark_con>("minimap");
		map.gameObject.AddComponent<Camera>();
		map.transform.position = new Vector3(0f, 150f, 60f);
		// The minimap camera sits 150 units up and is turned 90 degrees about x, so it looks
		// straight down.
		map.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		map.boss_mark = make("boss_mark", map.gameObject);
		// The marks are made in the scene and then taken out as prefabs, so only their copies ever
		// run.
		map.enemy_mark = Engine.prefab(make("enemy_mark"));
		map.enemy_air_mark = Engine.prefab(make("enemy_air_mark"));
		map.player_air_mark = Engine.prefab(make("player_air_mark"));

		ingame game = with<ingame>("ingame");
		game.ship_born = born;
		game.button_all = buttons;
		make_button("quit", game.gameObject, "ui_quit", buttons);
		game.music = music.gameObject;
		game.lose_audio = new AudioClip();
		game.win_audio = new AudioClip();
		game.report_sound = new AudioClip();
		game.win_audio02 = with<AudioSource>("win_audio", game.gameObject);
		game.mission_uilabel = with<UILabel>("mission_label", game.gameObject);
		game.final_score_bar_tween = with<UITweener>("final_score_bar", game.gameObject);
		game.score_bar_tween = with<UITweener>("score_bar", game.gameObject);
		game.uibar_tween = with<UITweener>("uibar", game.gameObject);
		// The report and the objects under it start hidden. The double and next buttons hang under
		// it, so they can be clicked only once report is shown.
		game.report = hidden("report", game.gameObject);
		game.ship_killed = hidden("ship_killed", game.report);
		game.ship_killed_uilabel = with<UILabel>("ship_killed_label", game.ship_killed);
		game.rewards = hidden("rewards", game.report);
		game.rewards_uilabel = with<UILabel>("rewards_label", game.rewards);
		game.money_mark = hidden("money_mark", game.report);
		game.win_mark = hidden("win_mark", game.report);
		game.lose_mark = hidden("lose_mark", game.report);
		game.BtnDoubleObj = make_button("double", game.gameObject, "ClickBtnDouble", game.report);
		game.BtnNextObj = make_button("next", game.gameObject, "ClickBtnNext", game.report);
		return game;
	}

	static GameObject effect(string name, explosion_manager fx) { return with<ParticleEmitter>(name, fx.gameObject).gameObject; }

	/// <summary>A ship prefab: hull, smoke, shield, and a weapon holding its shell template.</summary>
	static GameObject ship(string name)
	{
		// ship_con.nearest_enemy looks for the "Player" tag and tells the sides apart by layer.
		GameObject o = make(name, null, true, "Player");
		o.AddComponent<Collider>().radius = 3f;
		hp_con hp = o.AddComponent<hp_con>();
		hp.smork_small = with<ParticleEmitter>("smoke_small", o).gameObject;
		hp.smork_big = with<ParticleEmitter>("smoke_big", o).gameObject;
		ship_con control = o.AddComponent<ship_con>();
		o.AddComponent<ai_con>();
		// The shield object is hidden until ship_con.do_sheild shows it for sheild_time seconds.
		o.AddComponent<sheild_con>().sheild_obj = hidden("sheild", o);
		control.weapon_con = with<weapon_con>("weapon", o);
		control.weapon_con.transform.localPosition = new Vector3(0f, 1f, 0f);
		// The hidden shell is the template that do_missile copies and then activates.
		// Engine.prefab below turns it into an asset together with the ship.
		GameObject shell = hidden("shell", control.weapon_con.gameObject);
		shell.AddComponent<Collider>();
		shell.AddComponent<paodan_con>();
		control.weapon_con.ammo_type_all = new[] { shell };
		return Engine.prefab(o);
	}

	/// <summary>An aircraft prefab: its two gun flashes and its engine sound.</summary>
	static GameObject aircraft(string name)
	{
		GameObject o = make(name, null, true, "air");
		o.AddComponent<Collider>().radius = 1.5f;
		air_ai air = o.AddComponent<air_ai>();
		air.damage = 5f;
		air.speed = 15f;
		air.max_hp = 30f;
		air.rot = 5f;
		air.weapon_fire = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Each of the two guns, gun0 and gun1, is its own child object with a Renderer and a
			// ParticleEmitter.
			air.weapon_fire[i] = with<Renderer>("gun" + i, o).gameObject;
			air.weapon_fire[i].AddComponent<ParticleEmitter>();
		}
		air.body = with<AudioSource>("body", o).gameObject;
		return Engine.prefab(o);
	}
}
