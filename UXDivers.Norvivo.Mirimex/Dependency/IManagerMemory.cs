/*
 * Platform query for free internal storage space, returned as a long.
 */
namespace UXDivers.Norvivo.Mirimex.Dependency
{
	public interface IManagerMemory
	{

		long GetFreeSpaceInternal ();

	}
}
