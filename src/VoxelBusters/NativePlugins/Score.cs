/*
 * Game services score object whose protected constructor passes GAME_SERVICES to NPObject.
 */
using UnityEngine;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class Score : NPObject
	{
		#region Constructors

		protected Score ()
				:base (NPObjectManager.eCollectionType.GAME_SERVICES)
		{}
		#endregion
	}
}
