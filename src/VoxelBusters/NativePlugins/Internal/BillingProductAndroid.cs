/*
 * Android BillingProductMutable variant constructed from a non-generic IDictionary of product
 * data.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class BillingProductAndroid : BillingProductMutable
	{
		#region Constructors

		public BillingProductAndroid (IDictionary _productJsonDict)
		{}
		#endregion
	}
}
