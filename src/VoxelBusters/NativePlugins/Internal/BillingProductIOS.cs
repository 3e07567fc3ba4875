/*
 * iOS BillingProductMutable variant constructed from a non-generic IDictionary of product data.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class BillingProductIOS : BillingProductMutable
	{
		#region Constructors

		public BillingProductIOS (IDictionary _productJsonDict)
		{}
		#endregion
	}
}
