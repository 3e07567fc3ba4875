/*
 * ShareImageUtility subclass that SocialShareSheet in turn extends.
 */
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	public class ShareSheet : ShareImageUtility
	{}
}
