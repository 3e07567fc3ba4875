/*
 * MediaLibrary subclass whose single constructor is private, so other classes cannot create it
 * with new.
 */
namespace VoxelBusters.NativePlugins
{
	public class MediaLibraryAndroid : MediaLibrary
	{
		#region Constructors

		private MediaLibraryAndroid ()
		{}
		#endregion
	}	
}
