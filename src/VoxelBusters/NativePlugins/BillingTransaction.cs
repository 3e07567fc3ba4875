/*
 * Billing transaction base with a public parameterless constructor; BillingTransactionAndroid
 * extends it.
 */
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class BillingTransaction	
	{
		#region Constructors

		public BillingTransaction ()
		{}
		#endregion
	}
}
