/*
 * Share composer whose public parameterless constructor passes eSocialServiceType.TWITTER to
 * SocialShareComposerBase.
 */
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class TwitterShareComposer : SocialShareComposerBase 
	{
		#region Constructors

		public TwitterShareComposer () 
				: base (eSocialServiceType.TWITTER)
		{}
		#endregion
	}
}
