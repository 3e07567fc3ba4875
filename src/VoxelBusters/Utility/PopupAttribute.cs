/*
 * PropertyAttribute subclass exposing a public options string array, with a constructor taking a
 * string array.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class PopupAttribute : PropertyAttribute
	{
		#region Properties

		public string[]		options;

		#endregion

		#region Constructors

		public PopupAttribute (string[] _options)
		{}
		#endregion
	}
}
