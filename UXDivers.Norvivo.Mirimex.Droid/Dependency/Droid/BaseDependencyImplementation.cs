/*
 * Gives Android helpers the current Activity by casting the Forms context.
 */
using Android.App;

namespace UXDivers.Norvivo.Mirimex.Dependency.Droid
{
    public class BaseDependencyImplementation
    {
        public Activity GetActivity() {
            return (Activity)Xamarin.Forms.Forms.Context;
        }
    }
}
