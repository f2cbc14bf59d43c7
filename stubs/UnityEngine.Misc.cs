// Stand-in for the rest of the UnityEngine API the scripts call: simulated Time, Mathf, Random,
// Vector3, Color, Screen (a 640x1136 phone), Application, iPhoneSettings, SystemInfo, PlayerPrefs
// (kept in the PLAYER_PREFS file), Input keys, TouchScreenKeyboard, Resources, Debug (standard error) and
// WWW/WWWForm (real HTTP GET/POST and file:// URLs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float timeScale = 1f;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return Player.FrameTime * timeScale; } }
	}

	public static class Mathf
	{
		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// max excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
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

		public Vector3(float x, float y) : this(x, y, 0f)
		{
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static float dpi { get { return 326f; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer
	}

	public static class Application
	{
		/// <summary>
		/// An Android phone: the GCM push plug-in the scripts use is Android's.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get { return "Scene_FourInALine"; } }

		/// <summary>
		/// Reloads the scene at the end of the frame; objects marked DontDestroyOnLoad stay.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.reload = true;
		}
	}

	public enum iPhoneGeneration
	{
		Unknown, iPad1Gen, iPad2Gen, iPad3Gen, iPad4Gen, iPadMini1Gen, iPadMini2Gen
	}

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}

	public static class SystemInfo
	{
		static string id;

		/// <summary>
		/// Stable on this machine: a hash of /etc/machine-id (else of the machine name).
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
					id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return id;
			}
		}
	}

	/// <summary>
	/// Settings kept between starts: read from the file PLAYER_PREFS names (by default
	/// FourInALine/PlayerPrefs.json in the user's local application-data folder) at first use, and
	/// written back on each set.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get
			{
				return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FourInALine", "PlayerPrefs.json");
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(values));
		}

		/// <summary>
		/// As at a new start: the file is read again at the next use.
		/// </summary>
		public static void Reset()
		{
			values = null;
		}
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress
	}

	/// <summary>
	/// The on-screen keyboard; Player.Type and Player.Cancel answer the one opened last.
	/// </summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard current;
		public string text;
		public bool done, wasCanceled, active = true;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default)
		{
			return current = new TouchScreenKeyboard { text = text ?? string.Empty };
		}
	}

	public static class Resources
	{
		/// <summary>
		/// A prefab of the scene file by root name, else a blank placeholder named after the path:
		/// an AudioClip for a path naming sounds or audio, a Texture2D otherwise.
		/// </summary>
		public static Object Load(string path)
		{
			GameObject prefab = Engine.prefabs.FirstOrDefault(g => g.name == path);
			if (prefab != null)
			{
				return prefab;
			}
			string p = path.ToLowerInvariant();
			return p.Contains("sound") || p.Contains("audio") ? new AudioClip { name = path } : new Texture2D { name = path };
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// A GET (or a POST of the form, url-encoded) over real HTTP, or a file:// read, run in the
	/// background; Player.Frame waits for it, so it is done by the next frame.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<Task> inFlight = new List<Task>();
		volatile bool finished;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			bytes = new byte[0];
			lock (inFlight)
			{
				inFlight.Add(Task.Run(() => Fetch(form)));
			}
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return finished; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				bool png = bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				return new Texture2D
				{
					name = url,
					width = png ? bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19] : 8,
					height = png ? bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23] : 8
				};
			}
		}

		void Fetch(WWWForm form)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					bytes = File.ReadAllBytes(uri.LocalPath);
				}
				else
				{
					using (HttpResponseMessage r = form == null ? http.GetAsync(uri).Result : http.PostAsync(uri, new FormUrlEncodedContent(form.fields)).Result)
					{
						bytes = r.Content.ReadAsByteArrayAsync().Result;
						if (!r.IsSuccessStatusCode)
						{
							error = (int)r.StatusCode + " " + r.ReasonPhrase;
						}
					}
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
			finished = true;
		}

		internal static void WaitAll()
		{
			Task[] tasks;
			lock (inFlight)
			{
				tasks = inFlight.ToArray();
				inFlight.Clear();
			}
			Task.WaitAll(tasks, 10000);
		}
	}
}
