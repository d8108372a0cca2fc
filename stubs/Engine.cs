// Stand-in for the Unity engine's object model and frame loop (UnityEngine): objects, components,
// the lifecycle calls, coroutines, invokes, Instantiate and Destroy, scenes, time, saved values.
// Engine is the host's side: the start program and the tests register scene builders and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int next_id;
		internal readonly int id = ++next_id;
		internal bool destroyed;
		string object_name = "";
		public virtual string name { get { return object_name; } set { object_name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool a_gone = !a, b_gone = !b;
			return a_gone || b_gone ? a_gone && b_gone : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be copied in this stub, so passing a component fails the cast.
			// Unity would copy the component's whole object and return the copied component.
			return (T)(Object)Engine.copy((GameObject)(Object)original, null, null);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)(Object)Engine.copy((GameObject)(Object)original, position, rotation);
		}
		public static void Destroy(Object obj, float t = 0f) { Engine.destroys.Add((Time.time + t, obj)); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "GameObject") : this(name, true) { }
		internal GameObject(string name, bool in_scene)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			if (in_scene) Engine.objects.Add(this);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			// Deactivating calls nothing here, while Unity sends OnDisable to the object's enabled
			// behaviours.
			if (!was && activeInHierarchy) Engine.wake(this);
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b && !asset && activeInHierarchy) Engine.wake_one(b);
			return c;
		}
		public void SendMessage(string method, object value = null)
		{
			// A message that no behaviour handles is dropped silently here. Unity's SendMessage by
			// default logs an error when nothing receives it.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				Engine.call(b, method, value);
		}
		/// <summary>
		/// The name is compared whole here, while Unity treats a name containing slashes as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		/// <summary>
		/// An unknown tag gives null, or an empty array, in this stub, unlike Unity, which throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		internal virtual Component clone_for(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal bool done;

		internal bool ready()
		{
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is Coroutine c) return c.done;
			if (wait is WWW w) return w.isDone;
			// A nested enumerator is stepped once per frame and whatever it yields is ignored, so
			// a WaitForSeconds inside it causes no delay. Unity honours what a nested routine
			// yields.
			if (wait is IEnumerator e) return !e.MoveNext();
			return true;
		}
		internal void step()
		{
			try { done = !routine.MoveNext(); }
			catch (Exception e) { Engine.error(e); done = true; }
			if (done) return;
			wait = routine.Current;
			if (wait is WaitForSeconds w) until = Time.time + w.seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> routines = new List<Coroutine>();
		internal List<(string method, float next, float every)> invokes = new List<(string, float, float)>();

		internal override Component clone_for(GameObject owner)
		{
			MonoBehaviour b = (MonoBehaviour)base.clone_for(owner);
			b.awoken = b.started = false;
			b.routines = new List<Coroutine>();
			b.invokes = new List<(string, float, float)>();
			return b;
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			c.step();
			if (!c.done) routines.Add(c);
			return c;
		}
		public void Invoke(string method, float time) { invokes.Add((method, Time.time + time, 0f)); }
		public void InvokeRepeating(string method, float time, float rate) { invokes.Add((method, Time.time + time, rate)); }
		public static void print(object message) { Debug.Log(message); }
	}

	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.All)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WindowsWebPlayer, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// A writable field here; in Unity, platform is read-only and reports the running device.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static void LoadLevel(string name) { Engine.pending_level = name; }
		/// <summary>
		/// Only prints the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed numbers that the host may change; Unity's Screen sizes are read-only and come from
		/// the actual window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host holds this frame: axes, keys pressed, the mouse, touches.</summary>
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> keys_down = new HashSet<string>();
		public static readonly List<Touch> touch_list = new List<Touch>();
		public static Vector3 mousePosition;
		public static bool mouse_up;

		/// <summary>
		/// An axis the host never set reads 0 here, while Unity throws for an axis missing from the
		/// input settings.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		/// <summary>
		/// A key counts only if the host added its name this frame, and an unknown name gives
		/// false. Unity throws for a key name it does not know.
		/// </summary>
		public static bool GetKeyDown(string name) { return keys_down.Contains(name); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouse_up; }
		public static int touchCount { get { return touch_list.Count; } }
		public static Touch[] touches { get { return touch_list.ToArray(); } }

		internal static void end_frame()
		{
			keys_down.Clear();
			mouse_up = false;
			touch_list.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touch_list.Count; i++)
				touch_list[i] = new Touch { position = touch_list[i].position, phase = TouchPhase.Stationary };
		}
	}

	/// <summary>Saved values; kept in memory, or in the file that the host names.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static void use_file(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
				values[f[0]] = f[1] == "i" ? int.Parse(f[2], CultureInfo.InvariantCulture)
					: f[1] == "f" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
		}
		public static object get(string key) { return values.TryGetValue(key, out object v) ? v : null; }
		public static int GetInt(string key, int default_value = 0) { return get(key) is int v ? v : default_value; }
		public static float GetFloat(string key, float default_value = 0f) { return get(key) is float v ? v : default_value; }
		public static string GetString(string key, string default_value = "") { return get(key) is string v ? v : default_value; }
		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value); }
		public static void DeleteAll() { values.Clear(); save(); }

		static void set(string key, object value) { values[key] = value; save(); }
		/// <summary>
		/// Every change is written to the file at once here. Unity keeps changes until
		/// PlayerPrefs.Save or until the application quits.
		/// </summary>
		static void save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s")
				+ "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Resources
	{
		static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

		public static void register(string path, Object asset) { assets.Add((path, asset)); }
		public static void clear() { assets.Clear(); }
		public static T Load<T>(string path) where T : Object
		{
			return assets.Where(a => a.path == path).Select(a => a.asset).OfType<T>().FirstOrDefault();
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return assets.Where(a => a.path == path || a.path.StartsWith(path + "/")).Select(a => a.asset).OfType<T>().ToArray();
		}
	}

	/// <summary>The host's side of the engine: scene builders, frames, and what runs in them.</summary>
	public static class Engine
	{
		public static float frame_step = 1f / 30f;
		public static readonly List<Exception> errors = new List<Exception>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(float at, Object obj)> destroys = new List<(float, Object)>();
		internal static string pending_level;
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<(string target, string method, object value)> messages = new List<(string, string, object)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<long> touching = new HashSet<long>();
		static bool building;

		public static string scene { get; private set; }

		public static void register(string name, Action builder) { builders[name] = builder; }

		/// <summary>Clears the scene, runs its builder, then wakes what it built, as a scene load does.</summary>
		public static void load(string name)
		{
			clear();
			scene = name;
			build(builders[name]);
		}

		static void clear()
		{
			foreach (GameObject o in objects.ToArray()) kill(o);
			destroys.Clear();
			messages.Clear();
			touching.Clear();
			pending_level = null;
		}

		/// <summary>Runs a builder with the lifecycle held back until its inspector values are set.</summary>
		public static void build(Action builder)
		{
			int first = objects.Count;
			building = true;
			try { builder(); }
			finally { building = false; }
			foreach (GameObject o in objects.Skip(first).Where(o => o.transform.parent == null).ToArray()) wake(o);
		}

		/// <summary>Takes an object and its children out of the scene as a prefab asset.</summary>
		public static GameObject prefab(GameObject root)
		{
			root.asset = true;
			objects.Remove(root);
			foreach (Transform child in root.transform) prefab(child.gameObject);
			return root;
		}

		/// <summary>An answer from a plug-in: a message delivered to the named object next frame.</summary>
		public static void send_later(string target, string method, object value) { messages.Add((target, method, value)); }

		public static GameObject find(string name) { return objects.FirstOrDefault(o => o.name == name); }
		public static T[] all<T>() { return objects.SelectMany(o => o.components).OfType<T>().ToArray(); }

		public static void run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / frame_step); i > 0; i--) frame();
		}

		public static void frame()
		{
			Time.unscaledDeltaTime = frame_step;
			Time.deltaTime = frame_step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var m in messages.ToArray())
			{
				messages.Remove(m);
				GameObject target = GameObject.Find(m.target);
				if (target) target.SendMessage(m.method, m.value);
			}
			foreach (MonoBehaviour b in live())
				if (!b.started && running(b))
				{
					b.started = true;
					if (call(b, "Start", null) is IEnumerator routine) b.StartCoroutine(routine);
				}
			foreach (MonoBehaviour b in live())
				if (b.started && running(b)) call(b, "Update", null);
			foreach (MonoBehaviour b in live()) run_timers(b);
			foreach (MonoBehaviour b in live())
				if (b.started && running(b)) call(b, "LateUpdate", null);
			// Trigger messages come after LateUpdate in this stub, while Unity sends them in its
			// physics step before Update.
			check_triggers();
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time)
				{
					destroys.Remove(d);
					if (d.obj is GameObject o) kill(o);
					else if (d.obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
				}
			Input.end_frame();
			if (pending_level != null) load(pending_level);
		}

		public static void reset()
		{
			builders.Clear();
			clear();
			scene = null;
			errors.Clear();
			Resources.clear();
			Input.axes.Clear();
			Input.touch_list.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
			Application.platform = RuntimePlatform.WindowsPlayer;
		}

		internal static void error(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			errors.Add(e);
			Debug.LogError(e);
		}

		static bool running(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		static MonoBehaviour[] live()
		{
			return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).Where(b => b).ToArray();
		}

		static void run_timers(MonoBehaviour b)
		{
			if (!b.gameObject.activeInHierarchy) b.routines.Clear();
			foreach (Coroutine c in b.routines.ToArray())
			{
				if (!b) return;
				if (c.ready()) c.step();
				if (c.done) b.routines.Remove(c);
			}
			for (int i = 0; i < b.invokes.Count && b; i++)
			{
				var t = b.invokes[i];
				if (t.next > Time.time) continue;
				if (t.every > 0f) b.invokes[i] = (t.method, t.next + t.every, t.every);
				else b.invokes.RemoveAt(i--);
				call(b, t.method, null);
			}
		}

		/// <summary>Calls a method by name, as the engine and SendMessage do; a value goes to its one parameter.</summary>
		internal static object call(MonoBehaviour b, string name, object value)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return null;
			ParameterInfo[] p = m.GetParameters();
			object[] args = p.Length == 0 ? null
				: new[] { value ?? (p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null) };
			try { return m.Invoke(b, args); }
			catch (Exception e) { error(e); return null; }
		}

		internal static void wake(GameObject o)
		{
			if (building || o.asset || !o.activeInHierarchy) return;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) wake_one(b);
			foreach (Transform child in o.transform) wake(child.gameObject);
		}

		internal static void wake_one(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				call(b, "Awake", null);
				call(b, "Main", null);
			}
			if (b.enabled) call(b, "OnEnable", null);
		}

		static void kill(GameObject o)
		{
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
			objects.Remove(o);
			foreach (Transform child in o.transform) kill(child.gameObject);
			o.transform.parent?.children.Remove(o.transform);
		}

		/// <summary>Instantiate: copies the hierarchy, its components field by field, and points references into it at the copies.</summary>
		internal static GameObject copy(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = clone(original, map);
			root.name = original.name + "(Clone)";
			root.transform.position = position ?? original.transform.position;
			root.transform.rotation = rotation ?? original.transform.rotation;
			foreach (MonoBehaviour c in map.Values.OfType<MonoBehaviour>().ToArray()) remap(c, map);
			objects.AddRange(map.Values.OfType<GameObject>());
			wake(root);
			return root;
		}

		static GameObject clone(GameObject original, Dictionary<object, object> map)
		{
			GameObject o = new GameObject(original.name, false) { tag = original.tag, layer = original.layer, active = original.activeSelf };
			map[original] = o;
			Transform from = original.transform, to = o.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in original.components.Skip(1))
			{
				Component copy = c.clone_for(o);
				map[c] = copy;
				o.components.Add(copy);
			}
			foreach (Transform child in from)
			{
				Transform t = clone(child.gameObject, map).transform;
				t.parent_transform = to;
				to.children.Add(t);
			}
			return o;
		}

		static void remap(MonoBehaviour c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
					else if (v is Array a)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
				}
		}

		/// <summary>OnTriggerEnter to both objects when two enabled colliders begin to overlap.</summary>
		static void check_triggers()
		{
			// Every enabled collider counts here as a trigger sphere of its world radius, without
			// the trigger flag or Rigidbody that Unity requires. Only OnTriggerEnter is sent,
			// never OnTriggerStay or OnTriggerExit.
			Collider[] live_colliders = objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
			var now = new HashSet<long>();
			var begun = new List<(Collider, Collider)>();
			for (int i = 0; i < live_colliders.Length; i++)
				for (int j = i + 1; j < live_colliders.Length; j++)
				{
					Collider a = live_colliders[i], b = live_colliders[j];
					float reach = a.world_radius + b.world_radius;
					if ((a.transform.position - b.transform.position).sqrMagnitude >= reach * reach) continue;
					long key = (long)Math.Min(a.id, b.id) << 32 | (long)Math.Max(a.id, b.id);
					now.Add(key);
					if (!touching.Contains(key)) begun.Add((a, b));
				}
			touching = now;
			foreach (var (a, b) in begun)
			{
				if (a && b) a.gameObject.SendMessage("OnTriggerEnter", b);
				if (a && b) b.gameObject.SendMessage("OnTriggerEnter", a);
			}
		}
	}
}
