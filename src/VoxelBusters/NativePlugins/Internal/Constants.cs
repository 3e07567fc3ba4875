/*
 * Empty Unity component class named Constants in the NativePlugins internal namespace.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Internal
{
	public class Constants : MonoBehaviour
	{}
}
