// The menu's shop, the ad calls, and house ads, against the Android stand-in.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class store_tests
{
	[Fact]
	public void an_unpaid_purchase_pays_nothing_and_a_paid_one_pays_its_coins_and_hides_its_offer()
	{
		// money starts at 0, so the payouts below can be checked exactly.
		game.start("mainbar", ("money", 0));
		GameObject overlay = UnityEngine.Object.FindObjectOfType<mainbar>().LoadDateObj;
		// The overlay shows as soon as the purchase starts and is hidden a frame later, when the
		// unpaid result arrives. Nothing is paid and didiap stays 0.
		Assert.True(scenes.click("iap", 2));
		Assert.True(overlay.activeSelf);
		Engine.frame();
		Assert.False(overlay.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Equal(0, PlayerPrefs.GetInt("didiap"));
		Assert.False(game.active("one_19999"));

		AndroidJavaObject.billing_paid = true;
		// Offer 6 pays 2,000,000 coins and hides both offers. Offer 7 adds 100,000, for 2,100,000,
		// and one_19999 shows again.
		scenes.click("one_2499", 6);
		Engine.frame();
		Assert.Equal(2000000, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("didiap"));
		Assert.False(game.active("one_2499") || game.active("one_19999"));
		scenes.click("one_9999", 7);
		Engine.frame();
		Assert.Equal(2100000, PlayerPrefs.GetInt("money"));
		Assert.True(game.active("one_19999"));

		string restored = null;
		// The restore result arrives on a later frame, so it is read only after Engine.frame.
		MyAdAndPayTool.RestorePurchase(r => restored = r, r => restored = "fail");
		Engine.frame();
		Assert.StartsWith("success", restored);
	}

	[Fact]
	public void once_paid_a_mission_shows_no_more_ads()
	{
		// Both runs play stage 0, mission 1 with ship 0. With didiap at 1 no ad is flagged, and
		// without it loading.showad is turned on.
		game.mission(0, 1, 0, ("didiap", 1));
		Assert.False(loading.showad);
		Assert.Single(game.enemies());
		game.mission(0, 1, 0);
		Assert.True(loading.showad);
	}

	[Fact]
	public void videos_fail_without_an_ad_and_the_ad_calls_reach_the_network()
	{
		game.start("mainbar", ("music", 0));
		string result = null;
		// The fail callback runs on the next frame, not during the call, as the null check shows.
		MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd01, () => result = "reward", () => result = "fail");
		Assert.Null(result);
		Engine.frame();
		Assert.Equal("fail", result);
		Assert.False(MyAdAndPayTool.IsVideoReady());
		MyAdAndPayTool.LogEvent("win", "stage1");
		MyAdAndPayTool.ShowFullScreenAd(MyAdAndPayTool.AdShowType.TableScreenAd01, 0, false);
		// The first two recorded calls are skipped. The rest follow call order, with each ad type
		// passed as its number.
		Assert.Equal(new[] { "showVideo 21", "isVideoReady", "logEvent win stage1", "showAd 10" }, AndroidJavaObject.calls.Skip(2));

		// Each call writes the music pref and switches the loading overlay, on for true and off
		// for false.
		MyAdAndPayTool.ChangeMusicAndLoadData(true);
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.True(game.active("loading_overlay"));
		MyAdAndPayTool.ChangeMusicAndLoadData(false);
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.False(game.active("loading_overlay"));

		// After SetAdsFree neither the delayed nor the immediate full screen ad is recorded, even
		// two seconds later.
		MyAdAndPayTool.SetAdsFree();
		MyAdAndPayTool.ShowFullScreenAd(MyAdAndPayTool.AdShowType.TableScreenAd02, 1f);
		MyAdAndPayTool.ShowFullScreenAd(MyAdAndPayTool.AdShowType.TableScreenAd02, 0, false);
		Engine.run(2f);
		Assert.DoesNotContain("showAd 11", AndroidJavaObject.calls);
	}

	[Fact]
	public void a_delayed_full_screen_ad_waits_in_unscaled_time_while_the_game_is_paused()
	{
		game.start("mainbar");
		// Time is stopped, yet the one-second delay still runs out: 0.9 seconds is not enough, 1.2
		// is, and Time.time stays 0.
		Time.timeScale = 0f;
		MyAdAndPayTool.ShowFullScreenAd(MyAdAndPayTool.AdShowType.TableScreenAd03, 1f);
		Engine.run(0.9f);
		Assert.DoesNotContain("showAd 12", AndroidJavaObject.calls);
		Engine.run(0.3f);
		Assert.Contains("showAd 12", AndroidJavaObject.calls);
		Assert.Equal(0f, Time.time);
	}

	[Fact]
	public void a_house_ad_shows_opens_its_url_on_a_click_or_just_closes_and_the_next_pick_skips_it()
	{
		string pic = Path.Combine(Path.GetTempPath(), "house_ad.png");
		byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 3, 32, 0, 0, 1, 144 };
		// The same file is served to both entries through a file URL.
		File.WriteAllBytes(pic, png);
		game.start("mainbar");
		// The heavy weight of entry 0 and the fixed seed make entry 0 the first pick, as the
		// assert below checks.
		meldano.ad_info_cache = new ad_all
		{
			time_space = 0f,
			ad_info = new[] { new ad_info { weight = 1f, pic = "file://" + pic, url = "http://ad.one" }, new ad_info { weight = 0.001f, pic = "file://" + pic, url = "http://ad.two" } },
		};
		// tex_cache holds one slot per entry.
		meldano.tex_cache = new Texture2D[2];
		Engine.run(1.1f);
		meldano ads = UnityEngine.Object.FindObjectOfType<meldano>();
		int first = ads.cur_ad_id;
		Assert.Equal(0, first);
		Assert.Equal(800, ads.ad_tex.width);
		Assert.True(ads.ad_plane.activeSelf);
		// A click at 640,360 on the ad image opens the chosen entry's url and hides the plane.
		string opened = game.output(() => Program.command("mouse 640 360"));
		Assert.Contains("OpenURL " + meldano.ad_info_cache.ad_info[first].url, opened);
		Assert.False(ads.ad_plane.activeSelf);
		Engine.run(5f);
		Assert.True(meldano.not_first_launch);

		// Reloading the menu picks again, and the entry already shown is skipped, so the other one
		// comes up despite its tiny weight.
		Engine.load("mainbar");
		Engine.run(1.1f);
		ads = UnityEngine.Object.FindObjectOfType<meldano>();
		Assert.NotEqual(first, ads.cur_ad_id);
		Assert.True(ads.ad_plane.activeSelf);
		Vector3 close = ads.GetComponent<Camera>().WorldToViewportPoint(ads.close_button.transform.position);
		// The close button's viewport point is scaled to pixels and formatted invariantly, so a
		// culture's decimal comma cannot break the command.
		string closed = game.output(() => Program.command(FormattableString.Invariant($"mouse {close.x * Screen.width} {close.y * Screen.height}")));
		Assert.DoesNotContain("OpenURL", closed);
		Assert.False(ads.ad_plane.activeSelf);
		// Closing opens nothing, and the first entry's showed_time counts its single show.
		Assert.Equal(1, meldano.ad_info_cache.ad_info[first].showed_time);
	}
}
