namespace UXDivers.Norvivo.Mirimex.Helpers
{
	/// <summary>
	/// This is the Settings static class that can be used in your Core solution or in any
	/// of your client applications. All settings are laid out the same exact way with getters
	/// and setters.
	/// </summary>
	public static class Settings
	{

		#region Setting Constants

		/// <summary>
		/// Single string setting stored under this key; reads return an empty string when it was
		/// never set.
		/// </summary>
		private const string SettingsKey = "settings_key";
		private static readonly string SettingsDefault = string.Empty;

		#endregion

		/// <summary>
		/// Each access asks Plugin.Settings for its current platform instance.
		/// </summary>
		private static  Plugin.Settings.Abstractions.ISettings AppSettings
			{
			get
			{
				return Plugin.Settings.CrossSettings.Current;
			}
		}

		public static string GeneralSettings
		{
			get
			{
				return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(SettingsKey, value);
			}
		}

	}
}
