namespace VoxelBusters.NativePlugins
{
	public enum eShareOptions
	{}

	public enum eSocialServiceType
	{
		TWITTER
	}

	public enum eRuntimePlatform
	{}

	public enum eWebviewControlType
	{}
}
