// Generated from the resources under Resources/, as Xamarin.Android keeps it (Resource.designer.cs).
// In the global namespace, so that both MainActivity and BeaconManagerArt reach it.

public partial class Resource
{
	public partial class Drawable
	{
		public const int icon = 0x7f020000;
		public const int logo = 0x7f020001;
	}

	public partial class Id
	{
		public const int sliding_tabs = 0x7f050000;
		public const int toolbar = 0x7f050001;
	}

	public partial class Layout
	{
		public const int Tabs = 0x7f030000;
		public const int Toolbar = 0x7f030001;
	}

	public partial class Style
	{
		public const int AppTheme = 0x7f060000;
		public const int Theme_Splash = 0x7f060001;
	}
}
