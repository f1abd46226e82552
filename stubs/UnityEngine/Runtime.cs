// A plain stand-in for the Unity engine, which is not here: time, input, the log, quitting, the
// stored prefs and sprites, with only what the game's scripts and its host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void LogFormat(string format, params object[] args) { Console.Error.WriteLine(format, args); }
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		private static KeyCode? _pressed, _down;

		/// <summary>True in the frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) { return _down == key; }

		public static void press(KeyCode key) { _pressed = key; }

		internal static void next()
		{
			_down = _pressed;
			_pressed = null;
		}
	}

	public static class Application
	{
		/// <summary>The stand-in's own: tells the host to stop.</summary>
		public static bool isQuit { get; internal set; }

		public static void Quit()
		{
			PlayerPrefs.Save();
			isQuit = true;
		}
	}

	/// <summary>
	/// Keeps the values in memory; Save writes them to PlayerPrefs.txt in the working folder, which
	/// is read on first use.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, object> _values;

		private static Dictionary<string, object> values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, object>();
					foreach (string[] line in File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 3)) : new string[0][])
					{
						_values[line[1]] = line[0] == "i" ? int.Parse(line[2]) : line[2];
					}
				}
				return _values;
			}
		}

		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			File.WriteAllLines(FileName, values.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
		}

		internal static void unload() { _values = null; }
	}

	/// <summary>A blank placeholder: a name and a size in pixels, no picture.</summary>
	public class Sprite : Object
	{
		public Vector2 size;

		public Sprite(string name, float width, float height)
		{
			this.name = name;
			size = new Vector2(width, height);
		}
	}
}
