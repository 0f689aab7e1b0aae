/*
 * Platform contract to read and set the current culture for localization.
 */
using System.Globalization;

namespace UXDivers.Norvivo.Mirimex
{
	public interface ILocalize
	{
		CultureInfo GetCurrentCultureInfo();

		void SetLocale(CultureInfo ci);
	}
}
