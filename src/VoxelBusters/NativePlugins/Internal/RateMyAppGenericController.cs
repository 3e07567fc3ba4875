/*
 * Controller class deriving from RateMyAppGenericStoreBase without adding members.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public class RateMyAppGenericController : RateMyAppGenericStoreBase
	{}
}
