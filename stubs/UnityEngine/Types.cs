// Stand-in for the Unity engine, not Unity itself: its values, input, GUI and services, as player/ feeds them.
// Rigidbody, Renderer and AudioSource only keep what they are told: no physics, drawing or sound.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion
	{
		internal Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString()
		{
			return "(" + x + "," + y + "," + width + "," + height + ")";
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// Set by player/ for each frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static KeyCode key;

		public static bool GetKeyDown(KeyCode code) { return key == code; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 here, whatever the display; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only and cleared by Engine.Boot, whereas Unity's PlayerPrefs persist from
		/// one run to the next.
		/// </summary>
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) { return values.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel(int index) { Engine.load = index; }
		public static void Quit() { Engine.quit = true; }
		// There is no browser here: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;
		public AudioClip lastOneShot;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
	}

	// Draws nothing: keeps what the last frame drew for player/ to print, and answers the tap that player/ sets.
	public static class GUI
	{
		public static GUISkin skin;
		public static Vector2? click;
		public static List<(string kind, Rect rect, string content)> drawn = new List<(string kind, Rect rect, string content)>();

		public static void Box(Rect position, string text) { Draw("Box", position, text); }
		public static void Label(Rect position, string text) { Draw("Label", position, text); }
		public static void Label(Rect position, Texture image) { Draw("Label", position, image.name); }
		public static bool Button(Rect position, string text) { return Draw("Button", position, text); }
		public static bool Button(Rect position, Texture image) { return Draw("Button", position, image.name); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Draw("Button", position, (text + " " + style.normal.background.name).Trim()); }

		private static bool Draw(string kind, Rect position, string content)
		{
			drawn.Add((kind, position, content));
			// True as soon as a control whose rect holds this frame's tap is drawn; Unity's button
			// gives true when the pointer is released over it.
			return click.HasValue && position.Contains(click.Value);
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class GUITexture : Behaviour { }

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 force;
		public float explosionForce;

		public void AddForce(Vector3 force) { this.force += force; }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) { this.explosionForce += explosionForce; }
	}

	public class Collision
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public Collision(GameObject gameObject) { this.gameObject = gameObject; }
	}

	public class Material : Object
	{
		public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Hands every call on to the platform that is active (Play Games, once activated).
	public static class Social
	{
		/// <summary>
		/// Null until PlayGamesPlatform.Activate sets it, so these calls throw before then; in
		/// Unity, Social.Active starts as the platform's default implementation.
		/// </summary>
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
	}
}
