/*
 * Serializable achievement metadata holding a global ID, a PlatformValue array of per-platform IDs
 * and an integer number of steps, all private fields Unity stores through SerializeField.
 */
using System;
using UnityEngine;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class AchievementMetadata 
	{
		#region Properties

		[SerializeField]
		private		string				m_globalID;

		[SerializeField]
		private		PlatformValue[]		m_platformIDs;

		[SerializeField]
		private		int					m_noOfSteps;

		#endregion
	}
}
