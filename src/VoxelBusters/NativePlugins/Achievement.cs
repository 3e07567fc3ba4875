/*
 * Game services object whose constructor passes GAME_SERVICES to NPObject and is protected, so
 * just subclasses build it.
 */
using UnityEngine;

using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class Achievement : NPObject 
	{
		#region Constructors

		protected Achievement ()
				:base (NPObjectManager.eCollectionType.GAME_SERVICES)
		{}
		#endregion
	}
}
