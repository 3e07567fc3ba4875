/*
 * Declares an empty TypeExtensions class in the Utility namespace.
 */
namespace VoxelBusters.Utility
{
	public class TypeExtensions 
	{}
}
