/*
 * Empty Unity component class named NativeBinding in the Utility namespace.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class NativeBinding : MonoBehaviour 
	{}
}
