/*
 * Declares an empty UtilityUnsupported class in the NativePlugins internal namespace.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public class UtilityUnsupported
	{}		
}
