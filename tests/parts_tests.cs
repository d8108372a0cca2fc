// Scripts that stand on their own: settings, the orbit camera, prefab resources, the iPad reset
// and the controller singleton.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class parts_tests
{
	[Fact]
	public void music_pref_1_mutes_and_shadow_pref_0_turns_shadows_off_and_changes_apply_each_second()
	{
		// A music pref of 1 means muted and a shadow pref of 0 means no shadows. One frame is
		// enough for both to be applied.
		game.start("mainbar", ("music", 1), ("shadow", 0));
		Engine.frame();
		config_contrl config = Object.FindObjectOfType<config_contrl>();
		Assert.Equal(0f, config.audiosource.volume);
		Assert.Equal(LightShadows.None, config.lights.shadows);
		PlayerPrefs.SetInt("music", 0);
		PlayerPrefs.SetInt("shadow", 1);
		// 1.1 seconds is just past the one-second interval, so the changed prefs have been read
		// again.
		Engine.run(1.1f);
		Assert.Equal(1f, config.audiosource.volume);
		Assert.Equal(LightShadows.Hard, config.lights.shadows);
	}

	[Fact]
	public void the_orbit_camera_circles_its_target_at_its_distance_pinned_at_height_3_with_pitch_clamped()
	{
		// The expected values show the angle wrapped by 360 before it is clamped. For example,
		// -370 becomes -10 and 400 becomes 40, both inside [-20, 80], while 100 is out of range
		// and clamps to 80.
		Assert.Equal(-10f, MouseOrbit.ClampAngle(-370f, -20f, 80f));
		Assert.Equal(40f, MouseOrbit.ClampAngle(400f, -20f, 80f));
		Assert.Equal(80f, MouseOrbit.ClampAngle(100f, -20f, 80f));
		game.start("ingame");
		PlayerPrefs.SetFloat("control", 1f);
		MouseOrbit orbit = Camera.main.gameObject.AddComponent<MouseOrbit>();
		Engine.run(0.5f);
		// Half a second lets the orbit take the player as its target.
		Assert.Same(game.player().transform, orbit.target);
		// The target is moved below height 3, yet the center checked below keeps its x and z at
		// height 3. The orbit height therefore does not follow the target's y.
		orbit.target.position = new Vector3(5f, -2f, 5f);
		Program.command("axis Mouse X 1");
		Program.command("axis Mouse Y 1");
		Engine.run(1f);
		Vector3 center = new Vector3(5f, 3f, 5f);
		Assert.Equal(orbit.distance, Vector3.Distance(orbit.transform.position, center), 3);
		// Holding Mouse Y pushes the pitch to its -20 limit, which eulerAngles reports as 340.
		Assert.Equal(340f, orbit.transform.eulerAngles.x, 1);
		Assert.Equal(250f, orbit.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void sprites_and_textures_come_from_the_image_of_prefabs_under_a_path()
	{
		game.start("mainbar");
		// The two sprites have widths 64 and 16, so the texture checks can tell them apart.
		Sprite[] sprites = { new Sprite { texture = new Texture2D(64, 32) }, new Sprite { texture = new Texture2D(16, 16) } };
		for (int i = 0; i < 2; i++)
		{
			GameObject icon = Engine.prefab(new GameObject("icon" + i));
			icon.AddComponent<Image>().sprite = sprites[i];
			// Both prefabs are registered under icons/, and loading that folder is expected to
			// return them in this order.
			Resources.register("icons/icon" + i, icon);
		}
		Assert.Same(sprites[1], ResourcesByPrefab.LoadSpriteByPrefab("icons/icon1"));
		Assert.Equal(sprites, ResourcesByPrefab.LoadAllSpritesByPrefab("icons"));
		Assert.Equal(64, ResourcesByPrefab.LoadTextureByPrefab("icons/icon0").width);
		Assert.Equal(new[] { 64, 16 }, System.Array.ConvertAll(ResourcesByPrefab.LoadAllTextureByPrefab("icons"), t => t.width));
		string said = game.output(() =>
		{
			Assert.Null(ResourcesByPrefab.LoadSpriteByPrefab("none"));
			Assert.Null(ResourcesByPrefab.LoadAllTextureByPrefab("none"));
		});
		// Each failed load prints the message once, so two misses give two matches. Splitting
		// gives one more piece than there are matches.
		Assert.Equal(2, said.Split("resource is null!!!").Length - 1);
	}

	[Fact]
	public void the_ipad_position_and_scale_apply_only_where_asked()
	{
		game.start("mainbar");
		ResetPosAndScale moved = null, scaled = null;
		// The fields are set inside Engine.build, so the reset has been applied by the time the
		// asserts run.
		Engine.build(() =>
		{
			moved = new GameObject("moved").AddComponent<ResetPosAndScale>();
			moved.IpadPos = new Vector3(7f, 8f, 9f);
			moved.IpadScale = new Vector3(2f, 2f, 2f);
			moved.isResetPos = true;
			scaled = new GameObject("scaled").AddComponent<ResetPosAndScale>();
			scaled.transform.localPosition = new Vector3(1f, 1f, 1f);
			scaled.IpadScale = new Vector3(2f, 2f, 2f);
			scaled.isResetScale = true;
		});
		// moved asks only for position, so its scale stays one despite its IpadScale. scaled asks
		// only for scale, so its local position stays at 1,1,1.
		Assert.Equal(new Vector3(7f, 8f, 9f), moved.transform.localPosition);
		Assert.Equal(Vector3.one, moved.transform.localScale);
		Assert.Equal(new Vector3(1f, 1f, 1f), scaled.transform.localPosition);
		Assert.Equal(new Vector3(2f, 2f, 2f), scaled.transform.localScale);
	}

	[Fact]
	public void the_last_controller_to_wake_is_the_instance()
	{
		game.start("mainbar");
		ControllerTool first = null, second = null;
		Engine.build(() => first = new GameObject("first").AddComponent<ControllerTool>());
		// Each new ControllerTool replaces Instance when it is built, so the most recent one wins.
		Assert.Same(first, ControllerTool.Instance);
		Engine.build(() => second = new GameObject("second").AddComponent<ControllerTool>());
		Assert.Same(second, ControllerTool.Instance);
	}
}
