/*
 * Demo main menu window deriving from DemoGUIWindow, and hence from GUIModalWindow.
 */
using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.UASUtils;
using VoxelBusters.Utility.UnityGUI.MENU;        

namespace VoxelBusters.UASUtils.Demo
{
	public class DemoMainMenu : DemoGUIWindow
	{}
}
