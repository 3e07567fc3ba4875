/*
 * Share composer base on ShareImageUtility; its protected constructor takes an eSocialServiceType,
 * so subclasses supply it.
 */
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	public class SocialShareComposerBase : ShareImageUtility
	{
		#region Constructors

		protected SocialShareComposerBase (eSocialServiceType _serviceType)
		{}
		#endregion
	}
}
