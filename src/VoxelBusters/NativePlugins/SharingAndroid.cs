/*
 * Sharing subclass whose single constructor is private, blocking outside construction with new.
 */
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class SharingAndroid : Sharing
	{
		#region Constructors

		private SharingAndroid ()
		{}
		#endregion
	}
}
