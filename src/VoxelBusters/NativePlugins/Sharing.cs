/*
 * Empty Unity component class that SharingAndroid derives from.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class Sharing : MonoBehaviour 
	{}
}
