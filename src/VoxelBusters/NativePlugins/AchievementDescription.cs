/*
 * Game services object like Achievement: its protected constructor hands GAME_SERVICES to the
 * NPObject base, so it is created through subclasses.
 */
using UnityEngine;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class AchievementDescription : NPObject 
	{
		#region Constructors

		protected AchievementDescription ()
			:base (NPObjectManager.eCollectionType.GAME_SERVICES)
		{}
		#endregion
	}
}
