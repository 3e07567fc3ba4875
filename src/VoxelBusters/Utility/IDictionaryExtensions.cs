/*
 * Declares an empty IDictionaryExtensions class in the Utility namespace.
 */
namespace VoxelBusters.Utility
{
	public class IDictionaryExtensions
	{
		
	}
}
