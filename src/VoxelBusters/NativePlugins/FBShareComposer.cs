/*
 * Public parameterless share composer built on SocialShareComposerBase, which requires a service
 * type at construction.
 */
using UnityEngine;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class FBShareComposer : SocialShareComposerBase	
	{
		#region Constructors

		public FBShareComposer () 
				: base (eSocialServiceType.TWITTER)
		{}
		#endregion
	}
}
