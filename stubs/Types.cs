// Stand-in for the Unity engine, written for this project: the values, settings, components and UI
// that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public enum KeyCode { Escape }

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime => 0.02f * timeScale;
	}

	/// <summary>The host sets the tilt and the key pressed; a key is down for one frame.</summary>
	public static class Input {
		public static Vector3 acceleration;
		public static KeyCode? pressed;

		public static bool GetKeyDown(KeyCode key) => pressed == key;
	}

	public static class Screen {
		public static int width = 480;
	}

	public static class Application {
		public static bool quit;

		public static void Quit() {
			quit = true;
		}
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) => prefs.GetValueOrDefault(key) as int? ?? 0;
		public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;

		public Vector2 position {
			get => transform.position;
			set => transform.position = value;
		}
	}

	/// <summary>A box of this size around its object's position.</summary>
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);
	}

	public class ParticleSystem : Component { }

	public class Renderer : Component {
		public string sortingLayerName;
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Image : Component { }

	public class InputField : Component {
		public string text = "";
	}

	public class Button : Component {
		public Action onClick;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		internal static string next;

		/// <summary>The scene opens at the end of the frame; the last one asked for wins.</summary>
		public static void LoadScene(string sceneName) {
			next = sceneName;
		}
	}
}
