/*
 * Empty Unity component class named MIMEType in the NativePlugins namespace.
 */
using UnityEngine;

using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	public class MIMEType : MonoBehaviour
	{}
}
