// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the members
// that the game's scripts call, plus Host, the part that the engine itself and the scene files play. It draws
// nothing and detects no collisions: contacts come from the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Destroys at once, sending OnDisable and OnDestroy during the call; Unity's Destroy waits
		/// until after the current Update loop.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			obj.Kill();
		}

		static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => this == other as Object;
		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object
	{
		/// <summary>
		/// This stub accepts any string as a tag; Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this, name = name };
			components.Add(c);
			Refresh();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			active = value;
			Refresh();
		}

		/// <summary>
		/// In this stub, a message that no behaviour has is dropped silently; Unity's SendMessage,
		/// with its default option, logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				Host.Send(b, methodName, value);
		}

		// Awake and OnEnable when the object turns on in the hierarchy, OnDisable when it turns off, down to
		// its children. Nothing is sent while a scene is being built.
		internal void Refresh()
		{
			if (Host.building) return;
			bool on = activeInHierarchy;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				if (on && !b.awake) { b.awake = true; Host.Send(b, "Awake"); }
				if (on && !b.live) { b.live = true; Host.Send(b, "OnEnable"); }
				if (!on && b.live) { b.live = false; b.routines.Clear(); Host.Send(b, "OnDisable"); }
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Refresh();
		}

		// OnDisable down the hierarchy, then OnDestroy.
		internal void Kill()
		{
			SetActive(false);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Kill();
			foreach (Component c in components)
			{
				if (c is MonoBehaviour b && b.awake) Host.Send(b, "OnDestroy");
				c.destroyed = true;
			}
			destroyed = true;
			Host.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In this stub, setting this sends no OnEnable or OnDisable, and a disabled behaviour also
		/// skips Start, Update and its coroutines in Host.Frame; Unity sends both messages and
		/// keeps a disabled behaviour's coroutines running.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, live, started;
		internal readonly List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { body = routine };
			routines.Add(r);
			Step(r);
		}

		// Runs the routine on to its next yield once the scaled time it waits for has passed.
		internal void Step(Routine r)
		{
			if (Time.time < r.until) return;
			if (!r.body.MoveNext()) routines.Remove(r);
			else r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
		}
	}

	internal class Routine
	{
		public IEnumerator body;
		public float until;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = new Quaternion(0f, 0f, 0f, 1f);
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => up;
			set { up?.children.Remove(this); up = value; value?.children.Add(this); }
		}

		// No rotation or scale: the world position is the parent's plus the local one.
		public Vector3 position
		{
			get => up == null ? localPosition : up.position + localPosition;
			set => localPosition = up == null ? value : value - up.position;
		}

		// A 2D game: only the turn about z is kept.
		public void Rotate(Vector3 eulers)
		{
			rotation = rotation * Quaternion.AngleAxis(eulers.z, Vector3.forward);
		}
	}

	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public record struct Quaternion(float x, float y, float z, float w)
	{
		// The axis is taken to be of length 1.
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float half = angle * MathF.PI / 360f, s = MathF.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color blue => new Color(0f, 0f, 1f, 1f);
		public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
		public static Color operator *(Color p, float d) => new Color(p.r * d, p.g * d, p.b * d, p.a * d);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
	}

	public class Gradient
	{
		GradientColorKey[] colors;
		GradientAlphaKey[] alphas;

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			colors = (GradientColorKey[])colorKeys.Clone();
			alphas = (GradientAlphaKey[])alphaKeys.Clone();
		}

		// Linear between the keys; the colour follows the colour keys, the alpha the alpha keys.
		public Color Evaluate(float time)
		{
			Color c = Blend(colors.Select(k => (k.time, k.color)).ToArray(), time);
			c.a = Blend(alphas.Select(k => (k.time, new Color(0f, 0f, 0f, k.alpha))).ToArray(), time).a;
			return c;
		}

		static Color Blend((float time, Color color)[] keys, float t)
		{
			int i = 1;
			while (i < keys.Length - 1 && t > keys[i].time) i++;
			float f = Math.Clamp((t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time), 0f, 1f);
			return keys[i - 1].color * (1f - f) + keys[i].color * f;
		}
	}

	public static class Mathf
	{
		public static float Round(float f) => MathF.Round(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// In this stub the result is always below maxInclusive, since NextDouble is below 1;
		/// Unity's float Range can return the maximum.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
	}

	public class Collider2D : Behaviour { }

	public class EdgeCollider2D : Collider2D { }

	public class SpriteRenderer : Behaviour
	{
		public Color color = Color.white;
	}

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public bool mute;
		// There is no clip: a source once played goes on playing.
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		/// <summary>
		/// In this stub this is string.GetHashCode, which .NET randomises per process, so ids
		/// differ between runs; Unity's hash is the same in every run.
		/// </summary>
		public static int StringToHash(string name) => name.GetHashCode();
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(int id) => bools.TryGetValue(id, out bool value) && value;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public static Camera main => Host.objects.FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>();
	}

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android }

	public static class Application
	{
		public static int targetFrameRate;
		// This machine's, so never Android.
		public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
			: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.held.Contains(key);
	}

	public static class Debug
	{
		/// <summary>
		/// In this stub the message goes to standard output, which the tests capture; Unity sends
		/// it to its console and log.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	// The host's side, which Unity's API has no name for: scene builders, frames at 60 a second, held keys.
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static bool building;
		internal static string pending;

		public static string scene { get; private set; }

		public static void Register(string sceneName, Action build)
		{
			builders[sceneName] = build;
		}

		// A pending scene load, physics, Start, Update, then the coroutines.
		public static void Frame()
		{
			if (pending != null) Load();
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.unscaledTime += 1f / 60f;
			// In this stub, velocity and gravity are applied once per frame with the scaled delta,
			// before Start and Update; Unity steps 2D physics on its fixed timestep.
			foreach (GameObject g in objects.Where(g => g.activeInHierarchy).ToArray())
			{
				Rigidbody2D body = g.GetComponent<Rigidbody2D>();
				if (body == null || body.isKinematic) continue;
				body.velocity = new Vector2(body.velocity.x, body.velocity.y - 9.81f * body.gravityScale * Time.deltaTime);
				g.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0f) * Time.deltaTime;
			}
			foreach (MonoBehaviour b in Live()) Begin(b);
			foreach (MonoBehaviour b in Live())
			{
				Begin(b);
				if (b.live) Send(b, "Update");
			}
			foreach (MonoBehaviour b in Live())
				foreach (Routine r in b.routines.ToArray())
					if (b.routines.Contains(r)) b.Step(r);
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds * 60f); i > 0; i--) Frame();
		}

		public static void Hold(KeyCode key)
		{
			held.Add(key);
			Frame();
			held.Remove(key);
		}

		// The current scene's objects are destroyed, then the builder makes the new ones and they wake.
		static void Load()
		{
			string name = pending;
			pending = null;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray()) g.Kill();
			building = true;
			builders[name]();
			building = false;
			scene = name;
			foreach (GameObject g in objects.ToArray()) g.Refresh();
		}

		static MonoBehaviour[] Live() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.live && b.enabled).ToArray();

		static void Begin(MonoBehaviour b)
		{
			if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
		}

		// Messages are found by name, private or public.
		internal static void Send(MonoBehaviour b, string message, object value = null)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// As in Unity, the scene loads at the start of the next frame.
		public static void LoadScene(string sceneName)
		{
			Host.pending = sceneName;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}
