// Stand-in for the Unity engine (its 4.x API), not the engine: only the members that the scripts in
// src/ call, plus what the example program needs to build a level and run it. It keeps the level's
// objects, runs frames at a fixed 0.02 s (Start, FixedUpdate, a plain 2D physics step with
// triggers, Update, coroutines, Invoke), reads the keys that the host holds, and prints to standard
// output, one line each, what a player would see and hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SocialPlatforms { }

namespace UnityEngine {

	public enum KeyCode { A, D, E, F, F1, F2, F3, S, W }

	/// <summary>
	/// The host's side: the keys held, the frame loop and the output.
	/// </summary>
	public static class Engine {

		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static int frame;
		static bool running;

		public static double time { get { return frame * (double) Time.deltaTime; } }

		public static void Log (string text) {
			if (running) {
				Console.WriteLine (time.ToString ("0.00") + " " + text);
			}
		}

		internal static IEnumerable<T> Active<T> () {
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components).OfType<T> ().ToList ();
		}

		static List<MonoBehaviour> Scripts () {
			return Active<MonoBehaviour> ().Where (b => b.enabled).ToList ();
		}

		public static void Run (int frames) {
			running = true;
			for (int n = 0; n < frames; n++) {
				frame++;
				foreach (MonoBehaviour script in Scripts ().Where (b => !b.started)) {
					script.started = true;
					script.Send ("Start");
				}
				foreach (MonoBehaviour script in Scripts ()) {
					script.Send ("FixedUpdate");
				}
				foreach (Rigidbody2D body in Active<Rigidbody2D> ()) {
					body.Step ();
				}
				foreach (MonoBehaviour script in Scripts ()) {
					script.Send ("Update");
				}
				foreach (MonoBehaviour script in objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ()) {
					script.RunDue ();
				}
			}
		}
	}

	public class Object {

		public string name;

		/// <summary>
		/// Only a null test here; Unity's operator also gives false for an object that has been
		/// destroyed.
		/// </summary>
		public static implicit operator bool (Object o) {
			return o != null;
		}

		public static Object FindObjectOfType (Type type) {
			return Engine.Active<Component> ().FirstOrDefault (type.IsInstanceOfType);
		}
	}

	public sealed class GameObject : Object {

		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			Engine.objects.Add (this);
			AddComponent<Transform> ();
		}

		public bool activeSelf { get { return active; } }
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform> (); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }

		public void SetActive (bool value) {
			if (active != value) {
				active = value;
				Engine.Log (name + (value ? " shown" : " hidden"));
			}
		}

		public T AddComponent<T> () where T : Component {
			// No Awake or OnEnable is sent in this stub, unlike Unity, which calls them as the
			// component is added.
			T component = (T) Activator.CreateInstance (typeof(T), true);
			component.name = name;
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		class Pending {
			public string method;
			public IEnumerator routine;
			public double due;
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal bool started;
		readonly List<Pending> coroutines = new List<Pending> ();
		readonly List<Pending> invokes = new List<Pending> ();

		object Call (string method, params object[] args) {
			string key = GetType ().FullName + "." + method;
			MethodInfo info;
			if (!methods.TryGetValue (key, out info)) {
				methods[key] = info = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return info == null ? null : info.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal void Send (string message, params object[] args) {
			if (enabled && gameObject.activeSelf) {
				Call (message, args);
			}
		}

		public static void print (object message) {
			Engine.Log ("print: " + message);
		}

		public void StartCoroutine (string methodName) {
			Pending coroutine = new Pending { method = methodName, routine = (IEnumerator) Call (methodName) };
			coroutines.Add (coroutine);
			Resume (coroutine);
		}

		public void StopCoroutine (string methodName) {
			coroutines.RemoveAll (c => c.method == methodName);
		}

		public void Invoke (string methodName, float time) {
			invokes.Add (new Pending { method = methodName, due = Engine.time + time });
		}

		void Resume (Pending coroutine) {
			if (!coroutine.routine.MoveNext ()) {
				coroutines.Remove (coroutine);
				return;
			}
			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.due = Engine.time + (wait == null ? Time.deltaTime : wait.seconds);
		}

		// A small margin, so that a wait of 0.7 s ends on the 35th frame whatever the rounding.
		bool IsDue (Pending pending) {
			return pending.due <= Engine.time + 0.0001;
		}

		internal void RunDue () {
			foreach (Pending coroutine in coroutines.ToList ()) {
				if (coroutines.Contains (coroutine) && IsDue (coroutine)) {
					Resume (coroutine);
				}
			}
			foreach (Pending invoke in invokes.Where (IsDue).ToList ()) {
				invokes.Remove (invoke);
				Call (invoke.method);
			}
		}
	}

	public class Transform : Component {

		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		// Every object is a root here, so its local position is its position.
		public Vector3 localPosition {
			get { return position; }
			set { position = value; }
		}
	}

	public struct Vector2 {

		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float f) {
			return new Vector3 (a.x * f, a.y * f, a.z * f);
		}

		/// <summary>
		/// One frame of a critically damped spring that reaches target in about smoothTime: the
		/// exact step of x'' = -2w x' - w² x with w = 2 / smoothTime.
		/// </summary>
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			float w = 2f / smoothTime;
			float decay = (float) Math.Exp (-w * Time.deltaTime);
			Vector3 offset = current - target;
			Vector3 push = (currentVelocity + offset * w) * Time.deltaTime;
			currentVelocity = (currentVelocity - push * w) * decay;
			return target + (offset + push) * decay;
		}
	}

	public struct Color32 {

		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		static byte Mix (byte from, byte to, float t) {
			return (byte) (from + (to - from) * t);
		}

		public static Color32 Lerp (Color32 a, Color32 b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Color32 (Mix (a.r, b.r, t), Mix (a.g, b.g, t), Mix (a.b, b.b, t), Mix (a.a, b.a, t));
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component {

		Sprite current;
		/// <summary>
		/// A Color32 with alpha from 0 to 255 in this stub, where Unity's SpriteRenderer.color is a
		/// Color with channels from 0 to 1.
		/// </summary>
		public Color32 color;

		public Sprite sprite {
			get { return current; }
			set {
				if (current != value) {
					current = value;
					Engine.Log (name + " sprite " + value.name);
				}
			}
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	/// <summary>
	/// A box of size centred on its object's position.
	/// </summary>
	public class BoxCollider2D : Collider2D {

		public Vector2 size = new Vector2 (1, 1);

		internal bool Overlaps (BoxCollider2D other, Vector3 at) {
			Vector3 there = other.transform.position;
			// Sizes are used as set, ignoring the transform's scale, whereas Unity scales a box
			// collider with its object's scale.
			return Math.Abs (at.x - there.x) * 2 < size.x + other.size.x && Math.Abs (at.y - there.y) * 2 < size.y + other.size.y;
		}
	}

	public class Rigidbody2D : Component {

		public Vector2 velocity;
		HashSet<BoxCollider2D> touching = new HashSet<BoxCollider2D> ();

		/// <summary>
		/// Moves by velocity unless that brings the body into a solid collider that it was not
		/// already in, then tells the body's scripts which triggers it entered, stays in and left.
		/// </summary>
		internal void Step () {
			BoxCollider2D body = GetComponent<BoxCollider2D> ();
			List<BoxCollider2D> others = Engine.Active<BoxCollider2D> ().Where (c => c.enabled && c != body).ToList ();
			Vector3 from = transform.position;
			// No gravity is applied, unlike Unity, where a body falls under a default gravity
			// scale of 1.
			Vector3 to = from + new Vector3 (velocity.x, velocity.y, 0) * Time.deltaTime;
			if (!others.Any (c => !c.isTrigger && body.Overlaps (c, to) && !body.Overlaps (c, from))) {
				transform.position = to;
			}
			HashSet<BoxCollider2D> now = new HashSet<BoxCollider2D> (others.Where (c => c.isTrigger && body.Overlaps (c, transform.position)));
			foreach (BoxCollider2D other in touching.Except (now)) {
				Tell ("OnTriggerExit2D", other);
			}
			foreach (BoxCollider2D other in now.Except (touching)) {
				Tell ("OnTriggerEnter2D", other);
			}
			touching = now;
			foreach (BoxCollider2D other in now) {
				Tell ("OnTriggerStay2D", other);
			}
		}

		void Tell (string message, Collider2D other) {
			// Only the body's own scripts are told in this stub; Unity also sends trigger messages
			// to the scripts on the trigger's object.
			foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
				script.Send (message, other);
			}
		}
	}

	public class Animator : Behaviour {

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bool old;
			bools.TryGetValue (name, out old);
			bools[name] = value;
			if (old != value) {
				Engine.Log (this.name + " animator " + name + "=" + (value ? "true" : "false"));
			}
		}
	}

	public class AudioSource : Behaviour {

		public bool isPlaying { get; private set; }

		public void Play () {
			// isPlaying stays true until Stop in this stub; in Unity it turns false when the clip
			// ends.
			isPlaying = true;
			Engine.Log ("sound " + name + " played");
		}

		public void Stop () {
			isPlaying = false;
			Engine.Log ("sound " + name + " stopped");
		}
	}

	public class ParticleSystem : Component {

		public void Play () {
			Engine.Log ("particles " + name + " played");
		}

		public void Stop () {
			Engine.Log ("particles " + name + " stopped");
		}
	}

	/// <summary>
	/// An orthographic camera looking along z.
	/// </summary>
	public class Camera : Behaviour {

		public float orthographicSize = 5;
		/// <summary>
		/// A fixed aspect in this stub; Unity derives a camera's aspect from its screen or target
		/// size.
		/// </summary>
		public float aspect = 16f / 9f;

		public Vector3 WorldToViewportPoint (Vector3 position) {
			Vector3 offset = position - transform.position;
			return new Vector3 (offset.x / (2 * orthographicSize * aspect) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position) {
			Vector3 offset = new Vector3 ((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
			return transform.position + offset;
		}
	}

	public static class Input {

		public static bool GetKey (KeyCode key) {
			return Engine.keys.Contains (key);
		}
	}

	public static class Time {

		/// <summary>
		/// Always 0.02 in this stub, in Update as in FixedUpdate; in Unity it varies from frame to
		/// frame outside FixedUpdate.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Random {

		static readonly System.Random source = new System.Random ();

		public static int Range (int min, int max) {
			return source.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float) source.NextDouble () * (max - min);
		}
	}

	public class WaitForSeconds {

		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
