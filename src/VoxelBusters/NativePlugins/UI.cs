/*
 * Empty Unity component class that UIAndroid derives from.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class UI : MonoBehaviour 
	{}
}
