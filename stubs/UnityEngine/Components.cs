// Stands in for the Unity engine, which can't be had here: camera, sprites, colliders, animators
// and audio, with only the members that the game's scripts call and the few the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		// The active camera tagged "MainCamera".
		public static Camera main
		{
			get {
				GameObject o = Engine.objects.Find(c => c.Live && c.tag == "MainCamera" && c.GetComponent<Camera>() != null);
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
				centre.y + (position.y / pixelHeight * 2 - 1) * orthographicSize, centre.z + position.z);
		}
	}

	public class Sprite : Object
	{
		public Bounds bounds;
		public Rect rect;

		// Host side: a blank placeholder of that pixel size.
		public Sprite(string name, float width, float height, float pixelsPerUnit)
		{
			this.name = name;
			rect = new Rect { width = width, height = height };
			bounds = new Bounds { size = new Vector3(width / pixelsPerUnit, height / pixelsPerUnit, 0) };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds { get { return new Bounds(); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public int sortingOrder;

		public override Bounds bounds
		{
			get {
				Vector3 scale = transform.localScale;
				return new Bounds { size = new Vector3(sprite.bounds.size.x * Math.Abs(scale.x), sprite.bounds.size.y * Math.Abs(scale.y), 0) };
			}
		}
	}

	public class Collider2D : Behaviour
	{
		// Host side: the box around the object's position.
		public Vector2 size;
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private Dictionary<string, float> playing = new Dictionary<string, float>();
		private Dictionary<string, (float time, string message)[]> clips = new Dictionary<string, (float, string)[]>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}

		/// <summary>Host side: the clip that plays from the start each time the bool turns true,
		/// sending each event to the object's scripts as its time passes.</summary>
		public void AddClip(string parameter, params (float time, string message)[] events)
		{
			clips[parameter] = events;
		}

		internal override Component Copy()
		{
			Animator copy = (Animator)base.Copy();
			copy.bools = new Dictionary<string, bool>();
			copy.playing = new Dictionary<string, float>();
			return copy;
		}

		internal void Tick(float deltaTime)
		{
			foreach (KeyValuePair<string, (float time, string message)[]> clip in clips) {
				if (!GetBool(clip.Key)) {
					playing.Remove(clip.Key);
					continue;
				}
				float from = playing.TryGetValue(clip.Key, out float time) ? time : -1f;
				float to = from < 0 ? 0 : from + deltaTime;
				playing[clip.Key] = to;
				foreach ((float time, string message) e in clip.Value) {
					if (e.time > from && e.time <= to) gameObject.Send(e.message);
				}
			}
		}
	}

	public class AudioClip : Object
	{
		// Host side: a blank placeholder.
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
			PlayOneShot(clip, 1f);
		}

		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) Engine.Report("sound " + gameObject.name + " " + clip.name + (AudioListener.volume == 0 ? " (muted)" : ""));
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keyNow == key;
		}
	}

	public static class Screen
	{
		// Set by the host.
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Engine.Report("open " + url);
		}

		public static void Quit()
		{
			Engine.quit = true;
			Engine.Report("quit");
		}
	}
}
