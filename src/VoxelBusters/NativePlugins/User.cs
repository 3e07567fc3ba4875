/*
 * Game services user object whose protected constructor passes GAME_SERVICES to NPObject.
 */
using UnityEngine;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class User : NPObject 
	{
		#region Constructors

		protected User ()
				:base (NPObjectManager.eCollectionType.GAME_SERVICES)
		{}
		#endregion
	}
}
