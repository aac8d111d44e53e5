// Stands in for the Unity engine, which can't be had here: the host's side of it. Scenes are
// registered in build order and built in code; frames run Start, Update, coroutines and invokes,
// animators, trigger contacts, then destroys and a pending scene load. Audio, addresses and the quit
// are not played or opened but reported to the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static int scene;
		internal static KeyCode? keyNow;
		private static KeyCode? keyNext;
		private static int? loading;
		private static double time;
		private static (string name, Action build)[] scenes;
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>What was played, opened or quit, and each scene loaded, as it happens.</summary>
		public static Action<string> Report = text => { };
		public static bool quit;

		public static string SceneName { get { return scenes[scene].name; } }

		public static void SetScenes(params (string name, Action build)[] buildOrder)
		{
			scenes = buildOrder;
		}

		/// <summary>Starts the program on that scene, at once.</summary>
		public static void Open(string name)
		{
			quit = false;
			keyNext = null;
			Load(Index(name));
		}

		/// <summary>Takes an object the host made out of the scene: Find no longer sees it.</summary>
		public static GameObject Prefab(GameObject prefab)
		{
			objects.Remove(prefab);
			return prefab;
		}

		/// <summary>The key is down during the next frame only.</summary>
		public static void PressKey(KeyCode key)
		{
			keyNext = key;
		}

		/// <summary>OnMouseDown goes to the topmost active object whose collider holds the point.</summary>
		public static void Click(Vector2 point)
		{
			GameObject top = null;
			int topOrder = int.MinValue;
			foreach (GameObject o in objects) {
				Collider2D c = o.GetComponent<Collider2D>();
				if (!o.Live || c == null || !c.enabled || !Overlap(o.transform.position, new Vector2(), point, c.size, true)) continue;
				SpriteRenderer r = o.GetComponent<SpriteRenderer>();
				int order = r == null ? 0 : r.sortingOrder;
				if (order > topOrder) {
					top = o;
					topOrder = order;
				}
			}
			if (top != null) top.Send("OnMouseDown");
		}

		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) {
				Frame();
			}
		}

		/// <summary>One frame; the host's input (a click, a button) comes after Start, before Update.</summary>
		public static void Frame(Action input = null)
		{
			keyNow = keyNext;
			keyNext = null;
			Time.deltaTime = 1f / 60f;
			time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours) {
				if (!b.started && Runs(b)) {
					b.started = true;
					b.Send("Start");
				}
			}
			input?.Invoke();
			foreach (MonoBehaviour b in behaviours) {
				if (b.started && Runs(b)) b.Send("Update");
			}
			foreach (Routine r in routines.ToArray()) {
				if (routines.Contains(r) && r.due <= time) Step(r);
			}
			foreach (GameObject o in objects.ToArray()) {
				Animator animator = o.GetComponent<Animator>();
				if (o.Live && animator != null) animator.Tick(Time.deltaTime);
			}
			Triggers();
			foreach (GameObject o in destroying) {
				o.destroyed = true;
				objects.Remove(o);
			}
			destroying.Clear();
			keyNow = null;
			if (loading != null) {
				int next = loading.Value;
				loading = null;
				Load(next);
			}
		}

		internal static int Index(string name)
		{
			return Array.FindIndex(scenes, s => s.name == name);
		}

		internal static void LoadAtEndOfFrame(int index)
		{
			loading = index;
		}

		internal static void Run(MonoBehaviour owner, IEnumerator routine, string invoke)
		{
			Routine r = new Routine { owner = owner, routine = routine, invoke = invoke };
			routines.Add(r);
			Step(r);
		}

		private static void Step(Routine r)
		{
			if (!r.owner.gameObject.Live || !r.routine.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.due = time + (r.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		private static void Load(int index)
		{
			foreach (GameObject o in objects) {
				o.destroyed = true;
			}
			objects.Clear();
			destroying.Clear();
			routines.Clear();
			touching.Clear();
			scene = index;
			scenes[index].build();
			Report("loaded " + scenes[index].name);
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.awoken && b.gameObject.Live) {
					b.awoken = true;
					b.Send("Awake");
				}
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.Live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		private static bool Runs(MonoBehaviour b)
		{
			return b.enabled && b.gameObject.Live;
		}

		private static void Triggers()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject o in objects) {
				Collider2D c = o.GetComponent<Collider2D>();
				if (o.Live && c != null && c.enabled) colliders.Add(c);
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					if (!Overlap(a.transform.position, a.size, b.transform.position, b.size, false)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) {
						a.gameObject.Send("OnTriggerEnter2D", b);
						b.gameObject.Send("OnTriggerEnter2D", a);
					}
				}
			}
			touching = now;
		}

		// Boxes of position +/- size / 2; touching edges overlap only where inclusive.
		private static bool Overlap(Vector3 p, Vector2 pSize, Vector3 q, Vector2 qSize, bool inclusive)
		{
			float x = Math.Abs(p.x - q.x) * 2 - pSize.x - qSize.x;
			float y = Math.Abs(p.y - q.y) * 2 - pSize.y - qSize.y;
			return inclusive ? x <= 0 && y <= 0 : x < 0 && y < 0;
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string invoke;
			public double due;
		}
	}
}
