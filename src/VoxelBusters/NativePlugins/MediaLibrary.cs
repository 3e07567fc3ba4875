/*
 * Empty Unity component class that MediaLibraryAndroid derives from.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class MediaLibrary : MonoBehaviour 
	{}
}
