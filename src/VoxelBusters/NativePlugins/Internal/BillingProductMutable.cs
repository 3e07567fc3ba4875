/*
 * BillingProduct subclass that the Android, iOS and editor product types extend.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public class BillingProductMutable : BillingProduct
	{}
}
