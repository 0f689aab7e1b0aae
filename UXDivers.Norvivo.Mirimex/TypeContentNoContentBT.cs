/*
 * Four named states with fixed values 0 to 3, so NoBT is the default value.
 */
namespace UXDivers.Norvivo.Mirimex
{
	public enum TypeContentNoContentBT
	{
		NoBT= 0,
		NoContent= 1,
		Hidden=2,
		NotDefin=3
	}
}
