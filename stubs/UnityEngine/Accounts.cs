// Stand-in for Unity (UnityEngine): the main thread's synchronization context, so that an `await` in a game
// script resumes on the frame loop's thread, as Unity's own context does.
using System.Threading;

namespace UnityStandIn
{
    public static partial class Frame
    {
        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) => Frame.Post(() => callback(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        static readonly MainThreadContext mainThreadContext = new MainThreadContext();

        /// <summary>Makes the calling thread (the one that runs the frames) the main thread for awaits.</summary>
        static void UseMainThreadContext()
        {
            if (SynchronizationContext.Current != mainThreadContext) SynchronizationContext.SetSynchronizationContext(mainThreadContext);
        }
    }
}
