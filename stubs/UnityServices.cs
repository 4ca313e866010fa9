// Stand-in for the Unity engine (UnityEngine), not Unity's own code: time, input, screen, saved prefs, the
// application, immediate-mode GUI, the log, the plain components that the scripts use (text, textures,
// renderer, camera, animation), and the call into Java classes on Android.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyUp (KeyCode key)
		{
			return Engine.keysUp.Contains (key);
		}
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static void SetInt (string key, int value) { ints [key] = value; }
		public static int GetInt (string key) { int v; return ints.TryGetValue (key, out v) ? v : 0; }
		internal static void Clear () { ints.Clear (); }
	}

	public enum RuntimePlatform { Android }

	// Scenes are not loaded: LoadLevel only names the loaded one.
	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static bool quit;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel (string name) { loadedLevelName = name; }
		public static void Quit () { quit = true; }
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.log.Add (message + string.Empty); }
		public static void LogError (object message) { Engine.log.Add ("Error: " + message); }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState ();
	}

	// What OnGUI draws is recorded in Engine.drawn, each rect as it was given.
	public static class GUI
	{
		public static void BeginGroup (Rect position) { }
		public static void EndGroup () { }
		public static void Box (Rect position, string text) { Label (position, text); }
		public static void Label (Rect position, Texture image) { Label (position, image.name); }
		public static void Label (Rect position, string text, GUIStyle style) { Label (position, text); }

		public static void Label (Rect position, string text)
		{
			Engine.drawn.Add (new KeyValuePair<Rect, string> (position, text));
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	// Maps one world unit to one pixel, the camera's position at the middle of the screen.
	public class Camera : Behaviour
	{
		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 p = position - transform.position;
			return new Vector3 (p.x + Screen.width / 2, p.y + Screen.height / 2, p.z);
		}
	}

	public class AnimationClip : Object
	{
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;

		public void Play () { isPlaying = true; }
		public void Play (string animation) { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class WaitForSeconds
	{
		public WaitForSeconds (float seconds) { }
	}

	// A Java class on the device: its stand-in is the C# class of the same full name. A run may name classes
	// in missing, as a device that lacks them; a missing class or method throws.
	public class AndroidJavaClass
	{
		public static List<string> missing = new List<string> ();
		Type type;

		public AndroidJavaClass (string className)
		{
			type = missing.Contains (className) ? null : typeof(AndroidJavaClass).Assembly.GetType (className);
			if (type == null)
				throw new Exception ("AndroidJavaException: java.lang.ClassNotFoundException: " + className);
		}

		public void CallStatic (string methodName, params object[] args)
		{
			CallStatic<object> (methodName, args);
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			MethodInfo m = type.GetMethod (methodName, BindingFlags.Public | BindingFlags.Static);
			if (m == null)
				throw new Exception ("AndroidJavaException: java.lang.NoSuchMethodError: " + methodName);
			return (T)m.Invoke (null, args);
		}
	}
}
