/*
 * Android side of the Bluetooth manager: Enable asks the user, through the system dialog, to turn
 * the default adapter on, and Disable does nothing.
 */
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(UXDivers.Norvivo.Mirimex.Dependency.Droid.BTManager_Android))]


namespace UXDivers.Norvivo.Mirimex.Dependency.Droid
{
    class BTManager_Android : IBTManager
    {
        public bool Disable()
        {
            return false;
        }

        public bool Enable()
        {
            var mBTAdapter = BluetoothAdapter.DefaultAdapter;
            if (!mBTAdapter.IsEnabled)
            {
                Intent enableBtIntent = new Intent(BluetoothAdapter.ActionRequestEnable);
                Xamarin.Forms.Forms.Context.StartActivity(enableBtIntent);
            }
            // Returns true without waiting for the user's answer, so true does not mean the
            // adapter is on.
            return true;
        }
    }
}
