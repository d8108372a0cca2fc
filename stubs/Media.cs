// Stand-in for the Unity engine's media, camera, physics and network parts (UnityEngine,
// UnityEngine.UI): nothing is drawn or heard, but what the scripts read back is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class Material : Object { public Texture mainTexture; }
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Sprite : Object { public Texture2D texture; }
	public class AudioClip : Object { }

	public class Renderer : Behaviour
	{
		Material own;
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
	}

	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour { public LightShadows shadows = LightShadows.Hard; }
	public static class RenderSettings { public static Material skybox; }

	public class ParticleEmitter : Component
	{
		public bool emit;
		public int emitted;
		/// <summary>
		/// Only counts the call and makes no particle, whereas the engine's ParticleEmitter.Emit
		/// adds a particle with these settings. The overload below does the same.
		/// </summary>
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { emitted++; }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angular_velocity)
		{
			emitted++;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Does nothing here, while Unity makes a temporary object whose AudioSource plays the clip
		/// at position and is removed when it ends.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}

	public class Rigidbody : Component { public bool freezeRotation; }

	/// <summary>A sphere of radius, scaled with its object.</summary>
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
		internal float world_radius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float max_distance)
		{
			return Raycast(ray.origin, ray.direction, out hit, max_distance);
		}
		/// <summary>The nearest enabled collider on an active object; one that holds the origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max_distance)
		{
			hit = default(RaycastHit);
			Vector3 d = direction.normalized;
			foreach (Collider c in Engine.all<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy))
			{
				Vector3 oc = origin - c.transform.position;
				float r = c.world_radius, b = Vector3.Dot(oc, d), rest = oc.sqrMagnitude - r * r, disc = b * b - rest;
				if (rest <= 0f || disc < 0f) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f || t > max_distance || (hit.collider != null && t >= hit.distance)) continue;
				hit = new RaycastHit { collider = c, distance = t, point = origin + d * t };
			}
			return hit.collider != null;
		}
	}

	/// <summary>A perspective of fieldOfView degrees upright over Screen.width by Screen.height.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
		float half_height(float depth) { return depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = half_height(l.z);
			return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = half_height(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 at = ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, 1f));
			return new Ray(transform.position, at - transform.position);
		}
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string name, string value) { fields[name] = value; }
	}

	/// <summary>Fetches file: and http: addresses on this machine; the texture's size comes from a PNG header.</summary>
	public class WWW
	{
		public string error, text;
		public Texture2D texture;
		/// <summary>
		/// The constructor fetches synchronously, so the request has already finished when it
		/// returns. Unity's WWW loads in the background, and isDone starts false.
		/// </summary>
		public bool isDone = true;

		public WWW(string url, WWWForm form = null)
		{
			try
			{
				byte[] data;
				if (url.StartsWith("file:")) data = File.ReadAllBytes(new Uri(url).LocalPath);
				else if (url.StartsWith("http:"))
					using (var client = new HttpClient())
						data = (form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
							.Result.EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync().Result;
				else throw new ArgumentException("cannot fetch \"" + url + "\"");
				text = Encoding.UTF8.GetString(data);
				if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
					texture = new Texture2D(big_endian(data, 16), big_endian(data, 20));
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}
		static int big_endian(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Texture mainTexture { get { return sprite ? sprite.texture : null; } }
	}
}
