/*
 * Declares an empty StringExtensions class in the Utility namespace.
 */
namespace VoxelBusters.Utility
{
	public class StringExtensions
	{}
}
