/*
 * Request subclass whose public constructor takes a URL, a parameters object and an asynchronous
 * flag.
 */
namespace VoxelBusters.Utility
{
	public class WebRequest : Request
	{
		#region Constructors

		public WebRequest (URL _URL, object _params, bool _isAsynchronous)
			:base(new URL(), false)
		{}
		#endregion
	}
}
