/*
 * Asynchronous fetch of the update settings holding per-language route versions and sizes.
 */
using System.Threading.Tasks;
using UXDivers.Norvivo.Mirimex.Managers;

namespace UXDivers.Norvivo.Mirimex.Dependency
{
	public interface IManagerCheckUpdate
	{
		Task<settings_parcorsi> GetCheckUpdate();
	}
}
