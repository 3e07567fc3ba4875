/*
 * Empty Unity component class named UnityGUILayoutUtility in the Utility namespace.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class UnityGUILayoutUtility : MonoBehaviour 
	{
		#region Methods

		#endregion
	}
}
