namespace UXDivers.Norvivo.Mirimex
{
	/// <summary>
	/// A culture name split into its parts; LanguageCode is the part before the first '-'.
	/// </summary>
	public class PlatformCulture
	{
		public PlatformCulture(string platformCultureString)
		{
			LanguageCode = platformCultureString.Split('-')[0];
		}

		public string LanguageCode { get; private set; }
	}
}
