/*
 * Empty Unity component class named GUIScrollView in the Utility namespace.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class GUIScrollView : MonoBehaviour
	{
	}
}
