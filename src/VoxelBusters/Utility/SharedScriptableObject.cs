/*
 * Generic ScriptableObject base whose type argument must itself be a ScriptableObject.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class SharedScriptableObject<T> : ScriptableObject where T : ScriptableObject
	{
	}
}
