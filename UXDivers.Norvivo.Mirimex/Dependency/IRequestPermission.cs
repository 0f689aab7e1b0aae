/*
 * Platform hook that requests the permission needed for beacon use.
 */
using UXDivers.Norvivo.Mirimex.Managers;

namespace UXDivers.Norvivo.Mirimex.Dependency
{
	public interface IRequestPermission
	{
		void RequestPermissionBeacon();

	}
}
