/*
 * Declares an empty DebugUtility class in the UASUtils namespace.
 */
namespace VoxelBusters.UASUtils
{
	public class DebugUtility 
	{
		#region Constructor

		#endregion
	}
}
