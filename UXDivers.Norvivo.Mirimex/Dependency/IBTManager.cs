using UXDivers.Norvivo.Mirimex;


namespace UXDivers.Norvivo.Mirimex.Dependency
{
	/// <summary>
	/// I manager. Manager di bluetooth per Monitor Changed State and Arrival of Bluetooth Message Data
	/// </summary>
	public interface IBTManager
	{
		/// <summary>
		/// Abilita (On) BT.
		/// </summary>
		/// <returns><c>true</c>, if bt was successfully enabled, <c>false</c> otherwise.</returns>
		bool Enable();
		/// <summary>
		/// Disabilita (Off) BT.
		/// </summary>
		/// <returns><c>true</c>, if bt was successfully disabled, <c>false</c> otherwise.</returns>
		bool Disable();

	}
}
