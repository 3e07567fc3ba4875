/*
 * Plain base class that MailShareComposer, ShareSheet and SocialShareComposerBase derive from.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public class ShareImageUtility 
	{}
}
