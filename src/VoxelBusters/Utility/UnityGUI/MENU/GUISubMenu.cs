/*
 * Sub-menu class deriving from GUIMenuBase, and so a Unity component.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.Utility.UnityGUI.MENU
{
	public class GUISubMenu : GUIMenuBase
	{}
}
