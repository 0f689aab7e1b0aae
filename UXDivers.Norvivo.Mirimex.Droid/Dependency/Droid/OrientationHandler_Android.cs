/*
 * Locks the current Activity to landscape or portrait, using the Activity the base class takes
 * from the Forms context; the lock lasts until it is changed again.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace UXDivers.Norvivo.Mirimex.Dependency.Droid
{
    public class OrientationHandler_Android : BaseDependencyImplementation, IOrientationHandler
    {
        public void ForceLandscape()
        {
            GetActivity().RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void ForcePortrait()
        {
            GetActivity().RequestedOrientation = ScreenOrientation.Portrait;
        }

    }
}
