/*
 * Empty Unity component class named WebViewNative in the internal namespace.
 */
using VoxelBusters.NativePlugins.Internal;
using UnityEngine;

namespace VoxelBusters.NativePlugins.Internal
{	
	public class WebViewNative : MonoBehaviour 
	{}
}
