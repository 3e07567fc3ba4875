/*
 * Empty Unity component class named PlayerSettings in the Utility namespace.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class PlayerSettings : MonoBehaviour 
	{}
}
