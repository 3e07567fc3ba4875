/*
 * Serializable social network settings wrapping one TwitterSettings field, which in turn stores a
 * consumer key and secret.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class SocialNetworkSettings
	{
		#region Properties

		[SerializeField]
		private TwitterSettings m_twitterSettings;
		#endregion
	}
}
