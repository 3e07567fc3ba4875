/*
 * Declares an empty WebViewNativeUnsupported class in the NativePlugins internal namespace.
 */
namespace VoxelBusters.NativePlugins.Internal
{	
	public class WebViewNativeUnsupported 
	{}
}
