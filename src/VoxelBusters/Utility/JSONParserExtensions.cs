/*
 * Declares an empty JSONParserExtensions class in the Utility namespace.
 */
namespace VoxelBusters.Utility
{
	public class JSONParserExtensions 
	{
		
	}
}
