// Stand-in for the Unity engine (UnityEngine): input, time, application, screen, PlayerPrefs, Resources and
// Debug, as the player gives them to a game on a phone. The host (Engine.*) feeds input and sets the
// platform and screen. Not Unity's code: written from the game's scripts' calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode { None, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Return, Mouse0 }

	public static class Input
	{
		static readonly List<Touch> nextTouches = new List<Touch>();
		internal static readonly HashSet<KeyCode> nextKeysDown = new HashSet<KeyCode>(), nextKeysUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static Vector2? nextMouse;
		internal static bool nextMouseDown, nextMouseUp, mouseDownThisFrame, mouseUpThisFrame, mouseHeld;
		internal static GameObject mouseTarget;
		static Touch[] current = new Touch[0];

		public static Touch[] touches => current.ToArray();
		public static int touchCount => current.Length;
		public static Touch GetTouch(int index) => current[index];
		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; set; }
		/// <summary>
		/// Only button 0 is ever reported, unlike Unity, where buttons 1 and 2 report the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDownThisFrame;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUpThisFrame;
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key);

		internal static void Reset()
		{
			nextTouches.Clear(); nextKeysDown.Clear(); nextKeysUp.Clear(); keysHeld.Clear();
			keysDown = new HashSet<KeyCode>(); keysUp = new HashSet<KeyCode>();
			nextMouse = null; nextMouseDown = nextMouseUp = mouseDownThisFrame = mouseUpThisFrame = mouseHeld = false;
			mouseTarget = null; current = new Touch[0]; mousePosition = Vector3.zero; acceleration = Vector3.zero;
		}

		internal static void Feed(int fingerId, Vector2 position, TouchPhase phase)
		{
			nextTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase, tapCount = 1 });
		}

		/// <summary>What the host fed becomes this frame's input; the first touch also drives the mouse.</summary>
		internal static void NextFrame()
		{
			current = nextTouches.ToArray();
			nextTouches.Clear();
			keysDown = new HashSet<KeyCode>(nextKeysDown);
			keysUp = new HashSet<KeyCode>(nextKeysUp);
			nextKeysDown.Clear(); nextKeysUp.Clear();
			keysHeld.UnionWith(keysDown);
			keysHeld.ExceptWith(keysUp);
			mouseDownThisFrame = nextMouseDown;
			mouseUpThisFrame = nextMouseUp;
			if (nextMouse.HasValue) mousePosition = nextMouse.Value;
			nextMouse = null; nextMouseDown = nextMouseUp = false;
			if (current.Length > 0)
			{
				Touch first = current[0];
				mousePosition = first.position;
				if (first.phase == TouchPhase.Began) mouseDownThisFrame = true;
				if (first.phase == TouchPhase.Ended || first.phase == TouchPhase.Canceled) mouseUpThisFrame = true;
			}
			if (mouseDownThisFrame) mouseHeld = true;
			if (mouseUpThisFrame) mouseHeld = false;
		}
	}

	public static class Time
	{
		internal static float frameTime;
		public static float timeScale { get; set; } = 1f;
		/// <summary>Each frame is 1/60 s of game time (times timeScale); one FixedUpdate a frame.</summary>
		public static float deltaTime => timeScale / 60f;
		/// <summary>
		/// Read-only here and tied to timeScale, unlike Unity, where it is a settable fixed
		/// interval of 0.02 s by default.
		/// </summary>
		public static float fixedDeltaTime => deltaTime;
		public static float time => frameTime;
		public static float timeSinceLevelLoad => frameTime;
		public static int frameCount => Engine.frame;
		internal static void Reset() { frameTime = 0f; timeScale = 1f; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, BlackBerryPlayer, BB10Player }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Application
	{
		internal static RuntimePlatform platformValue = RuntimePlatform.Android;
		internal static string loadedLevelNameValue = "";
		public static RuntimePlatform platform => platformValue;
		public static int targetFrameRate { get; set; }
		public static bool isEditor => false;
		public static string loadedLevelName => loadedLevelNameValue;
		public static int loadedLevel => Engine.buildOrder.IndexOf(loadedLevelNameValue);
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "DropletJourney");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Loads the scene at the end of this frame, if it is in the build settings.</summary>
		public static void LoadLevel(string name)
		{
			if (Engine.buildOrder.Contains(name)) Engine.pendingLevel = name;
			else Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		}
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.buildOrder.Count) Engine.pendingLevel = Engine.buildOrder[index];
			else Debug.Log("Scene '" + index + "' couldn't be loaded because it is not in the build settings");
		}
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static void Quit() { Engine.QuitCalled = true; Debug.Log("Application.Quit"); }
		internal static void Reset() { platformValue = RuntimePlatform.Android; loadedLevelNameValue = ""; targetFrameRate = 0; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeRight;
		internal static void Reset() { width = 1280; height = 720; orientation = ScreenOrientation.LandscapeRight; }
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Stand-in Android Phone";
	}

	/// <summary>An in-memory store; Engine.Reset clears it.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		/// <summary>
		/// Writes nothing anywhere, unlike Unity, which writes the preferences to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources
	{
		/// <summary>What the host registered under the path, else null.</summary>
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object o) && o ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string text = message?.ToString() ?? "Null";
			Engine.Logs.Add(text);
			Console.WriteLine(text);
		}
		/// <summary>
		/// Errors and warnings go out as plain log lines, unlike Unity, which tags them with their
		/// own log type.
		/// </summary>
		public static void LogError(object message) => Log(message);
		public static void LogWarning(object message) => Log(message);
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
