/*
 * Empty Unity component class named PlatformBindingHelper in the NativePlugins namespace.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class PlatformBindingHelper : MonoBehaviour 
	{}
}
