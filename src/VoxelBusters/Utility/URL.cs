/*
 * Serializable URL value type whose string constructor resets every field to its default value.
 */
using System;
using UnityEngine;

namespace VoxelBusters.Utility
{
	[System.Serializable]
	public struct URL 
	{
		#region Constructors

		public URL (string _URLString)
		{
			this = default(URL);
		}
		#endregion
	}
}
