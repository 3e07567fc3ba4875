/*
 * Session base with a public parameterless constructor; TwitterSession and platform sessions
 * extend it.
 */
namespace VoxelBusters.NativePlugins
{
	public class TwitterAuthSession  
	{
		#region Constructors

		public TwitterAuthSession ()
		{}
		#endregion
	}
}
