/*
 * Declares an empty InstanceIDGenerator class in the NativePlugins internal namespace.
 */
namespace VoxelBusters.NativePlugins.Internal 
{
	public class InstanceIDGenerator
	{}
}
