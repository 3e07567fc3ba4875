/*
 * Declares an empty IIdentifierContainerUtils class in the NativePlugins namespace.
 */
namespace VoxelBusters.NativePlugins
{
	public class IIdentifierContainerUtils 
	{}
}
