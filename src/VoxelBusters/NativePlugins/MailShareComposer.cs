/*
 * Mail composer deriving from ShareImageUtility with no members of its own.
 */
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	public class MailShareComposer : ShareImageUtility
	{}
}
