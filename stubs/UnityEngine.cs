// Stand-in for the UnityEngine members that src/ calls; Unity itself can't run here and is not
// rebuilt. Objects, components, messages, coroutines, frames on game time, box triggers in x and y
// and scene loads; no renderer and no real physics. Sounds, URLs and quitting are printed.
// Engine is the start's handle: it runs frames, holds pressed keys and builds the loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Action<string> build;
		public static bool quit;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<GameObject> destroys = new List<GameObject>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static string load;
		internal static double time;

		public static void Reset ()
		{
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			touching.Clear();
			keys.Clear();
			load = null;
			quit = false;
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !quit; i++)
			{
				Frame();
			}
		}

		public static void Frame ()
		{
			time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours())
			{
				b.Wake();
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start", null);
			}
			Triggers();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
			{
				Call(b, "Update", null);
			}
			foreach (Coroutine c in coroutines.ToArray().Where(c => time >= c.wakeAt - 1e-6))
			{
				if (coroutines.Contains(c))
					c.Step();
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
			{
				Call(b, "LateUpdate", null);
			}
			GameObject[] gone = destroys.ToArray();
			destroys.Clear();
			Remove(o => gone.Any(d => d != null && o.Under(d)));
			keys.Clear();
			if (load != null)
			{
				string scene = load;
				load = null;
				Remove(o => !objects.Any(k => k.kept && o.Under(k)));
				build(scene);
			}
		}

		// Calls the script's method of that name, with the value where it takes one; one that returns
		// IEnumerator is started as a coroutine. False where the script has no such method.
		internal static bool Call (MonoBehaviour b, string name, object value)
		{
			MethodInfo method = b.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method == null)
				return false;
			if (!b.gameObject.activeInHierarchy)
				return true;
			b.Wake();
			if (method.Invoke(b, method.GetParameters().Length == 0 ? null : new object[] { value }) is IEnumerator routine)
				b.StartCoroutine(routine);
			return true;
		}

		static MonoBehaviour[] Behaviours ()
		{
			return Active<MonoBehaviour>();
		}

		static T[] Active<T> ()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		static void Remove (Func<GameObject, bool> gone)
		{
			foreach (GameObject o in objects.Where(gone).ToList())
			{
				o.destroyed = true;
				objects.Remove(o);
			}
			coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
		}

		// Two active colliders that start to overlap each send OnTriggerEnter to the other's scripts.
		static void Triggers ()
		{
			Collider[] all = Active<Collider>();
			for (int i = 0; i < all.Length; i++)
			{
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.Overlaps(b))
					{
						touching.Remove((a, b));
						touching.Remove((b, a));
					}
					else if (!touching.Contains((b, a)) && touching.Add((a, b)))
					{
						a.gameObject.Send("OnTriggerEnter", b);
						b.gameObject.Send("OnTriggerEnter", a);
					}
				}
			}
		}
	}

	/// <summary>
	/// Unity makes a destroyed object compare equal to null; this stub has no such == overload, so
	/// a reference to a removed object stays non-null and only Find and the tag searches stop
	/// returning it.
	/// </summary>
	public class Object
	{
		public string name;

		public static void Destroy (GameObject target)
		{
			Engine.destroys.Add(target);
		}

		public static void DontDestroyOnLoad (GameObject target)
		{
			target.kept = true;
		}

		// A copy with its children and each component's field values.
		public static GameObject Instantiate (GameObject original)
		{
			return Copy(original, original.transform.parent, "(Clone)");
		}

		static GameObject Copy (GameObject original, Transform parent, string suffix)
		{
			GameObject copy = new GameObject(original.name + suffix) { tag = original.tag, active = original.active };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			// MemberwiseClone keeps each field as it was, so a copied script still points at the
			// original's children and components, where Unity's Instantiate points such references
			// at the matching parts of the copy.
			copy.components.AddRange(original.components.Select(c => c.Copy(copy)));
			foreach (GameObject child in Engine.objects.Where(o => o.transform.parent == original.transform).ToArray())
			{
				Copy(child, copy.transform, "");
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool active = true, destroyed, kept;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			active = value;
			if (!value)
			{
				Engine.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
				return;
			}
			foreach (GameObject o in Engine.objects.Where(o => o.Under(this) && o.activeInHierarchy).ToArray())
			{
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
				{
					b.Wake();
				}
			}
		}

		internal bool Under (GameObject root)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (t.gameObject == root)
					return true;
			}
			return false;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public Component GetComponent (Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public void SendMessage (string name, object value = null)
		{
			if (!Send(name, value))
				Console.WriteLine("SendMessage " + name + " has no receiver!");
		}

		internal bool Send (string name, object value)
		{
			bool found = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				found |= Engine.Call(b, name, value);
			}
			return found;
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that no object uses gives an empty array here; Unity throws for a tag not defined
		/// in its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }

		public Component GetComponent (Type type)
		{
			return gameObject.GetComponent(type);
		}

		public void SendMessage (string name, object value = null)
		{
			gameObject.SendMessage(name, value);
		}

		internal Component Copy (GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			if (copy is MonoBehaviour b)
				b.awake = b.started = false;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		internal void Wake ()
		{
			if (!awake && gameObject.activeInHierarchy)
			{
				awake = true;
				Engine.Call(this, "Awake", null);
			}
		}

		public void StartCoroutine (string name)
		{
			Engine.Call(this, name, null);
		}

		// Runs at once to the first yield.
		public void StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wakeAt;

		// `yield return null` resumes next frame, WaitForSeconds after that much game time.
		internal void Step ()
		{
			if (!routine.MoveNext())
				Engine.coroutines.Remove(this);
			else
				wakeAt = Engine.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// Only the parent's position is added, unlike Unity, which also applies the parent's
			// rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// Boxes are compared in x and y with the sizes as full widths, ignoring z, scale and
		/// rotation; any two colliders trigger here, where Unity needs a trigger collider and a
		/// rigidbody.
		/// </summary>
		internal bool Overlaps (Collider other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
		}
	}

	public class Camera : Component
	{
		public float orthographicSize;

		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent(typeof(Camera)) as Camera; } }

		// Screen (0, 0) is the view's bottom-left corner.
		public Vector3 ScreenToWorldPoint (Vector3 point)
		{
			Vector3 p = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			// The z given is passed through, unlike Unity, which places the point that far in
			// front of the camera.
			return new Vector3(p.x + (point.x * 2 / Screen.width - 1) * halfWidth, p.y + (point.y * 2 / Screen.height - 1) * orthographicSize, point.z);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip, float volume = 1f)
		{
			Console.WriteLine("sound " + clip.name);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString ()
		{
			return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public static class Mathf
	{
		public static float SmoothStep (float from, float to, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return from + (to - from) * t * t * (3 - 2 * t);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range (int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step of 1/60 second; in Unity deltaTime is measured each frame.
		/// </summary>
		public static float deltaTime = 1f / 60;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here; read-only in Unity.
		/// </summary>
		public static int width = 1080, height = 1920;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void LoadLevel (string name)
		{
			Engine.load = name;
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine("open URL " + url);
		}

		public static void Quit ()
		{
			Console.WriteLine("the game quits");
			Engine.quit = true;
		}
	}
}
