/*
 * Plain message type extended by the Android and iOS web view message classes.
 */
namespace VoxelBusters.NativePlugins
{
	public class WebViewMessage 
	{}		
}
