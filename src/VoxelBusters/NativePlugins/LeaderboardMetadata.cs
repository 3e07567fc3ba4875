/*
 * Serializable leaderboard metadata holding a global ID and a PlatformValue array of per-platform
 * IDs, the same shape as IDContainer.
 */
using System;
using UnityEngine;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class LeaderboardMetadata 
	{
		#region Properties

		[SerializeField]
		private		string				m_globalID;

		[SerializeField]
		private		PlatformValue[]		m_platformIDs;

		#endregion
	}
}
