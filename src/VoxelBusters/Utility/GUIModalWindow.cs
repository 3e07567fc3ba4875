/*
 * Unity component keeping a private serialized GUISkin field; the demo windows derive from it.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class GUIModalWindow : MonoBehaviour 
	{
		#region Properties

		[SerializeField]
		private GUISkin m_uiSkin;

		#endregion
	}
}
