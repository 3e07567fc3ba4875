/*
 * TwitterAuthSession subclass extended by the Android and iOS session types.
 */
using UnityEngine;

using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class TwitterSession	: TwitterAuthSession
	{
		#region Constructors

		public TwitterSession ()
		{}
		#endregion
	}
}
