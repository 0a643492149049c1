// Stand-in for the Unity engine (not Unity itself): time, input, saved settings, physics, the nav agent,
// and plain placeholders for cameras, rendering, sound and particles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public static class Time
	{
		public static float timeScale = 1;
		public static float unscaledDeltaTime { get; internal set; }
		public static float deltaTime => unscaledDeltaTime * timeScale;
	}

	/// <summary>Answers what the host set for the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool mouse;
		public static Vector3 mousePosition;

		public static void Press(KeyCode key) => keys.Add(key);
		public static void Click(float x, float y) { mouse = true; mousePosition = new Vector3(x, y, 0); }
		internal static void Clear() { keys.Clear(); mouse = false; }

		/// <summary>
		/// GetKeyDown answers the same as GetKey in this stub; in Unity, GetKeyDown is true only in
		/// the frame the key went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButton(int button) => mouse && button == 0;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	/// <summary>Kept in a text file named by PLAYERPREFS_FILE, else in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> keys;
		static string loadedFrom;

		static Dictionary<string, int> Keys
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "player.prefs";
				if (keys != null && loadedFrom == file) return keys;
				loadedFrom = file;
				keys = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return keys;
			}
		}

		public static int GetInt(string key) => Keys.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => Keys[key] = value;
		public static bool HasKey(string key) => Keys.ContainsKey(key);
		public static void Save()
		{
			Dictionary<string, int> all = Keys;
			File.WriteAllLines(loadedFrom, all.Select(k => k.Key + "=" + k.Value));
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index) => SceneManager.LoadScene(index);
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static void Quit() => Engine.quit = true;
		/// <summary>
		/// Only logs the address in this stub; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>What the camera drew last frame, after its image effects.</summary>
		public RenderTexture rendered;

		// A perspective camera at its transform; the screen's height spans fieldOfView.
		float Slope => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

		public Ray ScreenPointToRay(Vector3 point)
		{
			float t = Slope, w = Screen.width, h = Screen.height;
			return new Ray(transform.position, transform.rotation * new Vector3((2 * point.x / w - 1) * t * w / h, (2 * point.y / h - 1) * t, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float t = Slope, w = Screen.width, h = Screen.height;
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((v.x / v.z / (t * w / h) + 1) * w / 2, (v.y / v.z / t + 1) * h / 2, v.z);
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			foreach (BoxCollider b in Engine.Live<BoxCollider>())
				if (b.Hit(ray, out float d) && d <= maxDistance && (hit.collider == null || d < hit.distance))
					hit = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = b };
			return hit.collider != null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>An axis-aligned box: the object's rotation is left out.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale, mid = transform.position + Vector3.Scale(s, center), half = Vector3.Scale(s, size) / 2;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = mid - half;
			max = mid + half;
		}

		internal bool Overlaps(BoxCollider other)
		{
			Bounds(out Vector3 a0, out Vector3 a1);
			other.Bounds(out Vector3 b0, out Vector3 b1);
			for (int i = 0; i < 3; i++)
				if (a1[i] < b0[i] || b1[i] < a0[i]) return false;
			return true;
		}

		internal bool Hit(Ray ray, out float distance)
		{
			Bounds(out Vector3 min, out Vector3 max);
			// near starts at 0, so a ray that starts inside a box hits it at distance 0 in this
			// stub; Unity's Physics.Raycast does not report colliders that contain the ray's
			// origin.
			float near = 0, far = float.MaxValue;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < min[i] || o > max[i]) return false;
					continue;
				}
				float a = (min[i] - o) / d, b = (max[i] - o) / d;
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			distance = near;
			return near <= far;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	/// <summary>Goes straight to its destination; the frame moves and turns its object by velocity, on the water's plane.</summary>
	public class NavMeshAgent : Behaviour
	{
		public Vector3 velocity;
		Vector3 destination;
		bool going;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			going = true;
			return true;
		}

		public bool hasPath => going && Vector3.Distance(transform.position, destination) > 1;
		public NavMeshPath path => new NavMeshPath { corners = new[] { transform.position, destination } };
	}

	public class NavMeshPath
	{
		public Vector3[] corners;
	}

	public class AudioClip : Object { }
	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true once set in this stub; in Unity it turns false again when a clip
		/// that does not loop ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void PlayOneShot(AudioClip shot) => isPlaying = true;
	}

	public class ParticleSystem : Component
	{
		public bool loop = true, enableEmission = true;
		public float emissionRate;
		public bool isStopped => !enableEmission;
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class Shader : Object { public bool isSupported = true; }

	public class RenderTexture : Texture
	{
		/// <summary>What the last Blit drew here from, and through which material.</summary>
		public Texture source;
		public Material material;
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Material(Shader shader) => this.shader = shader;
		public void SetTexture(string name, Texture value) => values[name] = value;
		public void SetFloat(string name, float value) => values[name] = value;
		public void SetVector(string name, Vector4 value) => values[name] = value;
		public Texture GetTexture(string name) => values.TryGetValue(name, out object v) ? (Texture)v : null;
		public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
		public Vector4 GetVector(string name) => values.TryGetValue(name, out object v) ? (Vector4)v : default;
	}

	public static class Graphics
	{
		/// <summary>
		/// Only records the source and material on the destination; nothing is drawn, unlike
		/// Unity's Blit.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			dest.source = source;
			dest.material = mat;
		}
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects => true;
	}
}
