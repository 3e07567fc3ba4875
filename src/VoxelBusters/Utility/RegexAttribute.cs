/*
 * PropertyAttribute whose constructor takes a regex pattern and a help message.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	public class RegexAttribute : PropertyAttribute 
	{
		#region Constructors

		public RegexAttribute (string pattern, string helpMessage)
		{}
		#endregion
	}
}
