/*
 * Plain base class that RateMyAppGenericController extends, with no members of its own.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public class RateMyAppGenericStoreBase
	{}
}
