/*
 * Declares an empty NullLogger class in the UASUtils namespace.
 */
namespace VoxelBusters.UASUtils
{
	public class NullLogger 
	{
		#region  Constructor

		#endregion
	}
}
