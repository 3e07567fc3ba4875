/*
 * Declares an empty JSONUtility class in the Utility namespace.
 */
namespace VoxelBusters.Utility
{
	public class JSONUtility 
	{}
}
