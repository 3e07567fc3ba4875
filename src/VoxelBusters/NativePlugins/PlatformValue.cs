/*
 * Serializable pairing of an eRuntimePlatform with a string value; its single constructor is
 * private, so code outside the class cannot create one with new.
 */
using System;
using UnityEngine;

using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class PlatformValue
	{
		#region Properties

		[SerializeField]
		private		eRuntimePlatform		m_platform;

		[SerializeField]
		private		string					m_value;
		#endregion

		#region Constructors

		private PlatformValue ()
		{}
		#endregion
	}
}
