/*
 * Declares an empty TextureExtensions class in the Utility namespace.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class TextureExtensions 
	{}
}
