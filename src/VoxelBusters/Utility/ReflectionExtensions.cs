/*
 * Declares an empty ReflectionExtensions class in the Utility namespace.
 */
namespace VoxelBusters.Utility
{
	public class ReflectionExtensions 
	{}
}
