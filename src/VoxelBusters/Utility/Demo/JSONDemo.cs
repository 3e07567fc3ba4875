/*
 * Empty Unity component class named JSONDemo in the Utility demo namespace.
 */
using UnityEngine;

namespace VoxelBusters.Utility.Demo
{
	public class JSONDemo : MonoBehaviour 
	{}
}
