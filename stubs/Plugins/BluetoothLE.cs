// Stand-in for Plugin.BLE (no registry serves it): the state of the stand-in device's Bluetooth
// radio; a change raises StateChanged.
using System;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Abstractions.Contracts
{
	public enum BluetoothState
	{
		Unknown,
		On,
		Off
	}
}

namespace Plugin.BLE.Abstractions
{
	public class BluetoothStateChangedArgs : EventArgs
	{
		public BluetoothState NewState { get; set; }
	}
}

namespace Plugin.BLE
{
	public static class CrossBluetoothLE
	{
		public static BluetoothLE Current { get; } = new BluetoothLE();
	}

	public class BluetoothLE
	{
		BluetoothState _state = BluetoothState.On;

		public event EventHandler<BluetoothStateChangedArgs> StateChanged;

		public BluetoothState State
		{
			get { return _state; }
			set
			{
				if (_state == value)
					return;
				_state = value;
				StateChanged?.Invoke(this, new BluetoothStateChangedArgs { NewState = value });
			}
		}
	}
}
