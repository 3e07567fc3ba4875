/*
 * ShareSheet subclass, and so a ShareImageUtility, with no members of its own.
 */
namespace VoxelBusters.NativePlugins
{
	public class SocialShareSheet : ShareSheet
	{}
}
