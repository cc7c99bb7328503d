// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): not the engine, only the
// members that src/ uses, doing for the scripts what the engine does (objects, components, lifecycle, coroutines, scene
// loading, prefs, time, keys), plus a small host side (Engine) that registers and loads scenes, runs frames and presses
// keys. No physics, rendering, animation or sound: what would be seen or heard is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives the bare name, unlike Unity, whose ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		/// <summary>
		/// Takes effect at once and sends no OnDestroy, unlike Unity, which delays destruction to
		/// the end of the current frame and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object target) => Engine.Destroy(target);
		public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when a tag is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.roots.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			Engine.Switched(this, was);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy) Engine.Wake(behaviour);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>() => Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
		public bool CompareTag(string value) => tag == value;

		/// <summary>
		/// A message that no component answers is silently ignored here; Unity by default logs an
		/// error when no receiver is found.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Engine.Send(behaviour, methodName, value);
		}

		public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public bool CompareTag(string value) => gameObject.CompareTag(value);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent)
		{
			if (parent == null) Engine.roots.Remove(gameObject); else parent.children.Remove(this);
			parent = newParent;
			if (parent == null) Engine.roots.Add(gameObject); else parent.children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set
			{
				on = value;
				if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
				{
					if (value) Engine.Wake(behaviour); else Engine.Disable(behaviour);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName);
		public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity => new Quaternion { w = 1 };
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }
	public class MeshRenderer : Behaviour { }
	public class Animator : Behaviour { }
	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; Debug.Log("Sound: " + name + " plays " + clip); }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
	public class Sprite : Object { public Sprite(string name) { this.name = name; } }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation;
		public bool isDone { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public enum KeyCode { Escape = 27 }

	public static class Time
	{
		public static float timeScale = 1, deltaTime;
	}

	public static class Mathf
	{
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
	}

	public static class Handheld
	{
		public static void Vibrate() => Debug.Log("Vibrate");
	}

	public static class QualitySettings
	{
		static int level;
		public static int vSyncCount, antiAliasing;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
			Debug.Log("Quality level: " + index);
		}
		public static int GetQualityLevel() => level;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this run, unlike Unity, which saves them between runs of
		/// the game.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
	}

	/// <summary>The host side: what the engine's player loop does for the scripts, at a fixed step.</summary>
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public double until;
			public int frame;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int? pendingScene;
		static AsyncOperation loading;
		static bool building;
		static int frame;
		static double clock;
		internal static int activeScene;
		public const double Step = 0.02;

		public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;
		public static void Press(KeyCode key) => keysNext.Add(key);
		public static IEnumerable<GameObject> Roots => roots;

		public static void Load(int buildIndex)
		{
			pendingScene = buildIndex;
			LoadPending();
		}

		internal static AsyncOperation LoadLater(int buildIndex)
		{
			pendingScene = buildIndex;
			return loading = new AsyncOperation();
		}

		public static void Run(double seconds)
		{
			for (int n = Math.Max(1, (int)Math.Round(seconds / Step)); n > 0; n--) Frame();
		}

		public static void Frame()
		{
			frame++;
			keysDown.Clear();
			keysDown.UnionWith(keysNext);
			keysNext.Clear();
			Time.deltaTime = (float)Step * Time.timeScale;
			clock += Step * Time.timeScale;
			foreach (var b in Behaviours())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
			foreach (var b in Behaviours())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
			foreach (var r in routines.ToList())
				if (routines.Contains(r) && r.frame < frame && clock + 1e-4 >= r.until) Advance(r);
			foreach (var b in Behaviours())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, "LateUpdate");
			LoadPending();
		}

		/// <summary>Destroys every object and clears prefs, time and keys, as a fresh start of the game.</summary>
		public static void Reset()
		{
			foreach (var go in roots.ToList()) Destroy(go);
			kept.Clear();
			routines.Clear();
			keysNext.Clear();
			keysDown.Clear();
			PlayerPrefs.DeleteAll();
			pendingScene = null;
			Time.timeScale = 1;
			clock = frame = 0;
		}

		static void LoadPending()
		{
			if (pendingScene == null) return;
			activeScene = pendingScene.Value;
			pendingScene = null;
			foreach (var go in roots.ToList()) if (!kept.Contains(go)) Destroy(go);
			var before = roots.ToList();
			building = true;
			try { scenes[activeScene](); }
			finally { building = false; }
			foreach (var go in roots.Except(before).ToList()) Switched(go, false);
			if (loading != null) loading.isDone = true;
			loading = null;
		}

		internal static IEnumerable<GameObject> Tree(GameObject top) =>
			new[] { top }.Concat(top.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		internal static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

		static List<MonoBehaviour> Behaviours() => All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		internal static void Switched(GameObject go, bool wasActive)
		{
			if (building || go.activeInHierarchy == wasActive) return;
			foreach (var g in Tree(go).ToList())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (wasActive) { routines.RemoveAll(r => r.owner == b); Disable(b); }
					else if (g.activeInHierarchy) Wake(b);
				}
		}

		// Awake once and OnEnable, at once, as soon as a component's object is active.
		internal static void Wake(MonoBehaviour b)
		{
			if (building) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (!b.live && b.enabled && b.gameObject.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (b.live) { b.live = false; Send(b, "OnDisable"); }
		}

		internal static void Destroy(Object target)
		{
			if (target is null || target.destroyed) return;
			if (target is GameObject go)
			{
				if (go.activeInHierarchy) go.SetActive(false);
				foreach (var g in Tree(go).ToList())
				{
					g.destroyed = true;
					foreach (var c in g.components) c.destroyed = true;
				}
				if (go.transform.parent == null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
				kept.Remove(go);
			}
			else if (target is Component component)
			{
				if (component is MonoBehaviour b) { routines.RemoveAll(r => r.owner == b); Disable(b); }
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
		}

		internal static void KeepOnLoad(Object target)
		{
			var go = target is Component c ? c.gameObject : (GameObject)target;
			kept.Add(go);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
			Advance(new Routine { owner = owner, body = body });

		/// <summary>A coroutine started by its method's name, which only StopCoroutine with that name stops.</summary>
		internal static void StartCoroutine(MonoBehaviour owner, string methodName) =>
			Advance(new Routine { owner = owner, name = methodName, body = (IEnumerator)Method(owner, methodName).Invoke(owner, null) });

		internal static void StopCoroutine(MonoBehaviour owner, string methodName) =>
			routines.RemoveAll(r => r.owner == owner && r.name == methodName);

		static void Advance(Routine r)
		{
			routines.Remove(r);
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more || r.owner == null || !r.owner.gameObject.activeInHierarchy) return;
			r.until = r.body.Current is WaitForSeconds wait ? clock + wait.seconds : 0;
			r.frame = frame;
			routines.Add(r);
		}

		/// <summary>Calls a script's message by name, public or private; an exception is printed and play goes on.</summary>
		internal static void Send(MonoBehaviour b, string methodName, params object[] args)
		{
			var method = Method(b, methodName);
			if (method == null) return;
			try { method.Invoke(b, method.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		/// <summary>A script's method by name, public or private, or null; looked up once per type.</summary>
		static MethodInfo Method(MonoBehaviour b, string methodName)
		{
			var key = (b.GetType(), methodName);
			if (!methods.TryGetValue(key, out var method))
				methods[key] = method = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method;
		}

		static void Report(Exception e) => Console.WriteLine("Exception: " + e);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine.LoadLater(sceneBuildIndex);
		/// <summary>
		/// allowSceneActivation is ignored here: the scene is built at the end of a frame even
		/// while it is false, unlike Unity, which holds the load until it is set true.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.LoadLater(sceneBuildIndex);
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
		/// <summary>
		/// Does nothing here, unlike Unity, which resizes the image to its sprite's size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Behaviour { }
}
