/*
 * Empty Unity component class named Utility in the NativePlugins namespace.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class Utility : MonoBehaviour 
	{}
}
