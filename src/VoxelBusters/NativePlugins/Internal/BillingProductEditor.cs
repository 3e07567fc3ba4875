/*
 * Editor-side BillingProductMutable constructed from an existing BillingProduct instance.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public class BillingProductEditor : BillingProductMutable
	{
		#region Constructors

		public BillingProductEditor (BillingProduct _product)
		{}
		#endregion
	}
}
