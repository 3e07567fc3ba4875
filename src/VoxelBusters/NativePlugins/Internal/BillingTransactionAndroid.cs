/*
 * Android BillingTransaction variant constructed from a non-generic IDictionary of transaction
 * info.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class BillingTransactionAndroid : BillingTransaction
	{
		#region Constructors

		public BillingTransactionAndroid (IDictionary _transactionInfo)
		{}
		#endregion
	}
}
