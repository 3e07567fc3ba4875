/*
 * Empty Unity component base that GUIMainMenu and GUISubMenu extend.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.Utility.UnityGUI.MENU
{
	public class GUIMenuBase : MonoBehaviour
	{}
}
