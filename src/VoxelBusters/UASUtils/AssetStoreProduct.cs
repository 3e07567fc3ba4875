/*
 * Asset Store product record constructed from a name, a version and a logo path.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.UASUtils
{
	public class AssetStoreProduct 
	{
		#region Constructors

		public AssetStoreProduct (string _pName, string _pVersion, string _logoPath)
		{}
		#endregion
	}
}
