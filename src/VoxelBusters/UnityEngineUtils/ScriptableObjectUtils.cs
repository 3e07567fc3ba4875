/*
 * Declares an empty ScriptableObjectUtils class in the UnityEngineUtils namespace.
 */
namespace VoxelBusters.UnityEngineUtils
{
	public class ScriptableObjectUtils 
	{}
}
