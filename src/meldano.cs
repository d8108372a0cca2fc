/*
 * Fetches a weighted list of ads from a server, picks one, downloads its picture and shows it on a
 * plane shortly after a scene starts. The list, picture cache, shown indices and last show time
 * are static, so they outlast scene reloads and later instances reuse them instead of fetching
 * again. Start reuses or fetches the list, get_next_show_ad_id picks an index, and download_ad_tex
 * fills ad_tex. check_show_ad, polled every half second, calls show_ad when timing allows, and
 * Update sends taps to open_ad or close_ad.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;

[Serializable]
public class meldano : MonoBehaviour
{
	public string game_id;
	public UICamera uicamera;
	public GameObject ad_plane;
	public GameObject close_button;
	public bool in_show;
	public string meldano_url;
	public float start_time;
	public bool showed;
	public Texture2D ad_tex;
	public int cur_ad_id;
	public string game_platform;
	public ad_all ad_info_cache_watch;
	public int[] showed_ad_id_watch;
	[NonSerialized]
	public static ad_all ad_info_cache;
	[NonSerialized]
	public static int[] showed_ad_id;
	[NonSerialized]
	public static float last_show_time;
	[NonSerialized]
	public static Texture2D[] tex_cache;
	/// <summary>
	/// Set six seconds after the first meldano starts; until then check_show_ad allows six seconds
	/// instead of three.
	/// </summary>
	[NonSerialized]
	public static bool not_first_launch;

	public meldano()
	{
		game_id = "w2tank";
	}

	public virtual void Start()
	{
		meldano_url = string.Empty;
		start_time = Time.time;
		showed = false;
		StartCoroutine(this.mark_launch());
		uicamera = (UICamera)UnityEngine.Object.FindObjectOfType(typeof(UICamera));
		ad_tex = null;
		if (Application.platform == RuntimePlatform.Android)
		{
			game_platform = "android";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			game_platform = "ios";
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			game_platform = "android";
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			game_platform = "android";
		}
		if (showed_ad_id == null)
		{
			showed_ad_id = new int[1]
			{
				99
			};
		}
		if (showed_ad_id != null)
		{
			showed_ad_id_watch = showed_ad_id;
		}
		// A cached list only needs a new pick and its picture, which may come straight from
		// tex_cache.
		if (ad_info_cache != null)
		{
			if (ad_info_cache.ad_info.Length > 0)
			{
				ad_info_cache_watch = ad_info_cache;
				this.get_next_show_ad_id();
				StartCoroutine(this.download_ad_tex());
			}
		}
		else
		{
			StartCoroutine(this.download_ad());
		}
	}

	public virtual IEnumerator mark_launch()
	{
		yield return new WaitForSeconds(6f);
		not_first_launch = true;
	}

	public virtual void check_show_ad()
	{
		float time_space = 200f;
		if (ad_info_cache != null)
		{
			time_space = ad_info_cache.time_space;
		}
		// With not_first_launch true only the first 3 s qualify, otherwise the first 6 s. For
		// example, true at 4 s gives (true||false)&&true, which returns.
		if ((Time.time - start_time > 3f || !not_first_launch) && (not_first_launch || Time.time - start_time > 6f))
		{
			return;
		}
		// Also needs time_space seconds since the last show, 200 by default, unless nothing has
		// been shown.
		if (!(Time.time - last_show_time > time_space) && !(last_show_time == 0f))
		{
			return;
		}
		if (!showed && ad_tex && ad_info_cache != null)
		{
			// download_ad_tex keeps only pictures wider than 760, so a narrow ad_tex triggers
			// another fetch instead of a show.
			if (ad_tex.width < 700)
			{
				StartCoroutine(this.download_ad_tex());
				return;
			}
			last_show_time = Time.time;
			this.show_ad();
		}
	}

	public virtual IEnumerator download_ad()
	{
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("game_id", game_id);
		wwwform.AddField("platform", game_platform);
		WWW www = new WWW(meldano_url, wwwform);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			print(www.text);
			ad_all ad_show = JsonUtility.FromJson<ad_all>(www.text);
			if (ad_show != null && ad_show.ad_info.Length > 0)
			{
				ad_info_cache_watch = ad_show;
				ad_info_cache = ad_show;
				this.get_next_show_ad_id();
				// One texture slot per ad, indexed like ad_info.
				tex_cache = new Texture2D[ad_info_cache.ad_info.Length];
				StartCoroutine(this.download_ad_tex());
			}
		}
	}

	public virtual void get_next_show_ad_id()
	{
		cur_ad_id = 99;
		float roll = UnityEngine.Random.value;
		if (ad_info_cache == null)
		{
			return;
		}
		float total_weight = 0f;
		float weight_sum = 0f;
		// Before any show every ad is eligible; after one, ads with nonzero only_first are left
		// out of the draw.
		if (last_show_time == 0f)
		{
			for (int i = 0; i < ad_info_cache.ad_info.Length; i++)
			{
				total_weight += ad_info_cache.ad_info[i].weight;
			}
			for (int j = 0; j < ad_info_cache.ad_info.Length; j++)
			{
				weight_sum += ad_info_cache.ad_info[j].weight;
				// Cumulative draw: weights 1 and 3 give thresholds 0.25 and 1.0, so roll 0.5 picks
				// index 1. An index already shown is passed over for the next whose threshold
				// covers the roll.
				if (!(roll > weight_sum / total_weight) && !RuntimeServices.op_Member(j, showed_ad_id))
				{
					cur_ad_id = j;
					break;
				}
			}
			// When the draw finds no unshown index, any index is taken uniformly.
			if (cur_ad_id == 99)
			{
				cur_ad_id = UnityEngine.Random.Range(0, ad_info_cache.ad_info.Length);
			}
		}
		else
		{
			for (int k = 0; k < ad_info_cache.ad_info.Length; k++)
			{
				if (ad_info_cache.ad_info[k].only_first == 0)
				{
					total_weight += ad_info_cache.ad_info[k].weight;
				}
			}
			for (int l = 0; l < ad_info_cache.ad_info.Length; l++)
			{
				if (ad_info_cache.ad_info[l].only_first != 0)
				{
					continue;
				}
				weight_sum += ad_info_cache.ad_info[l].weight;
				if (!(roll > weight_sum / total_weight) && !RuntimeServices.op_Member(l, showed_ad_id))
				{
					cur_ad_id = l;
					break;
				}
			}
			if (cur_ad_id != 99)
			{
				return;
			}
			// Uniform fallback, redrawn up to three times while it lands on an only_first ad; the
			// last draw is kept.
			cur_ad_id = UnityEngine.Random.Range(0, ad_info_cache.ad_info.Length);
			if (ad_info_cache.ad_info[cur_ad_id].only_first == 1)
			{
				cur_ad_id = UnityEngine.Random.Range(0, ad_info_cache.ad_info.Length);
			}
			if (ad_info_cache.ad_info[cur_ad_id].only_first == 1)
			{
				cur_ad_id = UnityEngine.Random.Range(0, ad_info_cache.ad_info.Length);
			}
			if (ad_info_cache.ad_info[cur_ad_id].only_first == 1)
			{
				cur_ad_id = UnityEngine.Random.Range(0, ad_info_cache.ad_info.Length);
			}
		}
	}

	public virtual IEnumerator download_ad_tex()
	{
		// Downloads only when the slot is empty; otherwise the cached picture becomes ad_tex.
		if (ad_info_cache.ad_info != null && !tex_cache[cur_ad_id])
		{
			WWW www = new WWW(ad_info_cache.ad_info[cur_ad_id].pic);
			yield return www;
			if (string.IsNullOrEmpty(www.error) && www.texture && www.texture.width > 760)
			{
				ad_tex = www.texture;
				tex_cache[cur_ad_id] = ad_tex;
			}
		}
		else if (tex_cache[cur_ad_id])
		{
			ad_tex = tex_cache[cur_ad_id];
			print("use cache tex!");
		}
	}

	public virtual void show_ad()
	{
		// Disabling the UI camera keeps taps on the ad from reaching the UI beneath it.
		ad_plane.GetComponent<Renderer>().material.mainTexture = ad_tex;
		if (uicamera)
		{
			uicamera.enabled = false;
		}
		ad_plane.SetActive(true);
		in_show = true;
		showed = true;
		// Each index is recorded once, by rebuilding the static array one element longer.
		if (!RuntimeServices.op_Member(cur_ad_id, showed_ad_id))
		{
			Array array = new Array(showed_ad_id);
			array.Add(cur_ad_id);
			showed_ad_id = array.ToBuiltin(typeof(int)) as int[];
		}
		ad_info_cache.ad_info[cur_ad_id].showed_time++;
	}

	public virtual void open_ad()
	{
		Application.OpenURL(ad_info_cache.ad_info[cur_ad_id].url);
		this.close_ad();
	}

	public virtual void close_ad()
	{
		if (uicamera)
		{
			uicamera.enabled = true;
		}
		in_show = false;
		ad_plane.SetActive(false);
	}

	public virtual void Update()
	{
		if (in_show && Input.GetMouseButtonUp(0))
		{
			// Hit-tests the tap with this object's camera, up to 100 units away.
			Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, 100f))
			{
				if (hitInfo.collider.gameObject == ad_plane)
				{
					this.open_ad();
				}
				else if (hitInfo.collider.gameObject == close_button)
				{
					this.close_ad();
				}
			}
		}
	}

	public virtual void Main()
	{
		// Polls check_show_ad every 0.5 s, starting after 1 s.
		InvokeRepeating("check_show_ad", 1f, 0.5f);
	}
}
