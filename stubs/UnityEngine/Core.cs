// Stand-ins for Unity's Time, Debug, Screen, Application, PlayerPrefs, SystemInfo, Resources and
// the script attributes. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	public static class Time
	{
		internal static bool inFixedStep;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Time.deltaTime below ignores timeScale, unlike Unity, where deltaTime is scaled by it.
		/// </summary>
		public static float timeScale = 1f;
		/// <summary>
		/// One frame lasts one fixed step in the stand-in engine.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime; } }
		/// <summary>
		/// This returns game time here, whereas Unity's realtimeSinceStartup is real time since
		/// startup and is unaffected by timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Everything logged since the world was last reset, for the host to read.
		/// </summary>
		public static readonly List<string> Messages = new List<string>();

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			Messages.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write(string.Empty, message); }
		/// <summary>
		/// The context object is ignored; Unity uses it to highlight that object from the Console
		/// in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		/// <summary>
		/// The screen is a fixed 800 by 480 here, not the device's real screen size as in Unity.
		/// </summary>
		static Screen() { width = 800; height = 480; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		internal static string lastURL;
		internal static bool quitting;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return World.SceneName(loadedLevel); } }
		public static int levelCount { get { return World.SceneCount; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// The platform is always Android here, whatever the host runs on; Unity reports the
		/// platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }

		/// <summary>
		/// Done at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index) { World.RequestLoad(index); }

		/// <summary>
		/// An unknown name does nothing here; Unity logs an error for a scene that is not in the
		/// build.
		/// </summary>
		public static void LoadLevel(string name)
		{
			for (int i = 0; i < World.SceneCount; i++)
			{
				if (World.SceneName(i) == name) { World.RequestLoad(i); return; }
			}
		}

		/// <summary>
		/// No browser here: prints the address and keeps it.
		/// </summary>
		public static void OpenURL(string url)
		{
			lastURL = url;
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			// This only sets a flag and prints; the process is not ended here, as Unity's player
			// would end it.
			quitting = true;
			Console.WriteLine("Application.Quit");
		}
	}

	/// <summary>
	/// Int, float and string keys, kept in a file across runs. The file is named by the environment
	/// variable PLAYERPREFS_FILE; without it, PlayerPrefs.txt in the user's local data folder.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		public static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityStandIn", "PlayerPrefs.txt");
				return path;
			}
		}

		static Dictionary<string, object> Values { get { if (values == null) Reload(); return values; } }

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(value);
				else if (parts[0] == "f") values[key] = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				else values[key] = value;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					b.Append(s[i] == 't' ? '\t' : (s[i] == 'n' ? '\n' : s[i]));
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
				b.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, b.ToString());
		}

		/// <summary>
		/// Each set writes the whole file at once; Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A stable id of this machine: a hash of its machine id, or of its name when it has none.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(seed));
				return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
			}
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	/// <summary>
	/// Reads TextAssets from the Resources folder shipped beside the build; null when there is no
	/// such file.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Path.Combine(dir, path);
			// An exact file name, extension included, is accepted first here, unlike Unity, which
			// matches resource paths given without an extension.
			if (!File.Exists(file))
			{
				file = null;
				string folder = Path.GetDirectoryName(Path.Combine(dir, path));
				if (Directory.Exists(folder))
				{
					foreach (string candidate in Directory.GetFiles(folder, Path.GetFileName(path) + ".*")) { file = candidate; break; }
				}
			}
			if (file == null) return null;
			TextAsset asset = new TextAsset();
			asset.name = Path.GetFileNameWithoutExtension(path);
			asset.bytes = File.ReadAllBytes(file);
			asset.text = Encoding.UTF8.GetString(asset.bytes);
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}
