/*
 * Declares an empty UtilityAndroid class in the NativePlugins internal namespace.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public class UtilityAndroid 
	{}
}
