/*
 * Empty Unity component class named PlistDemo in the Utility demo namespace.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.Utility.Demo
{
	public class PlistDemo : MonoBehaviour
	{}
}
