/*
 * PropertyAttribute whose constructor takes an eInspectorButtonPosition and a string array of
 * button info.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class InspectorButtonAttribute : PropertyAttribute
	{
		public InspectorButtonAttribute (eInspectorButtonPosition _position, string[] _buttonInfoList)
		{}
	}
}
