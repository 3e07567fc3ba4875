/*
 * Declares an empty PlatformValueHelper class in the NativePlugins namespace.
 */
namespace VoxelBusters.NativePlugins
{
	public class PlatformValueHelper
	{}
}
