// Stand-in for Facebook.Unity, the Facebook sign-in service: the game only imports its namespace, so it holds the
// SDK's entry class and nothing of it is called.
namespace Facebook.Unity
{
    public static partial class FB { }
}
