// Stand-in for Xam.Plugins.Settings (no registry serves it): the settings are kept in a file of the
// app's data folder, as an Android app keeps its shared preferences.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Plugin.Settings.Abstractions
{
	/// <summary>
	/// Unlike Android's shared preferences, the values are key=value lines in
	/// shared_prefs/settings.txt under the Personal folder, read again on every call and rewritten
	/// whole on every write; AddOrUpdateValue always returns true.
	/// </summary>
	public interface ISettings
	{
		T GetValueOrDefault<T>(string key, T defaultValue);
		bool AddOrUpdateValue<T>(string key, T value);
	}
}

namespace Plugin.Settings
{
	using Plugin.Settings.Abstractions;

	public static class CrossSettings
	{
		public static ISettings Current { get; } = new FileSettings();
	}

	class FileSettings : ISettings
	{
		readonly object _lock = new object();

		static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "shared_prefs", "settings.txt");

		Dictionary<string, string> Load()
		{
			if (!File.Exists(FilePath))
				return new Dictionary<string, string>();
			return File.ReadAllLines(FilePath).Where(l => l.Contains("="))
				.ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
		}

		public T GetValueOrDefault<T>(string key, T defaultValue)
		{
			lock (_lock)
			{
				string value;
				if (!Load().TryGetValue(key, out value))
					return defaultValue;
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
		}

		public bool AddOrUpdateValue<T>(string key, T value)
		{
			lock (_lock)
			{
				var values = Load();
				values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
				return true;
			}
		}
	}
}
