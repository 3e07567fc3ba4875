/*
 * Demo window base extending VoxelBusters.Utility.GUIModalWindow without adding members.
 */
using UnityEngine;

namespace VoxelBusters.UASUtils.Demo
{
	public class DemoGUIWindow : VoxelBusters.Utility.GUIModalWindow
	{}
}
