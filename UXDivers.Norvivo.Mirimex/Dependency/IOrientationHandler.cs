/*
 * Platform hooks that force the screen into landscape or portrait orientation.
 */
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex.Dependency
{
	public interface IOrientationHandler
	{
		void ForceLandscape();

		void ForcePortrait();
	}
}
