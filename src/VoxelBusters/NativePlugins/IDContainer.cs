/*
 * Serializable pair of a global ID string and a PlatformValue array of per-platform IDs, with a
 * constructor taking both.
 */
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class IDContainer 
	{
		#region Properties

		[SerializeField]
		private		string					m_globalID;

		[SerializeField]
		private		PlatformValue[]			m_platformIDs;
		#endregion

		#region Constructors

		public IDContainer (string _globalID, PlatformValue[] _platformIDs)
		{}
		#endregion
	}
}
