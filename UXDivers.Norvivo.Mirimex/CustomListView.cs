/*
 * ListView that forces RetainElement caching on iOS and uses the requested strategy on other
 * platforms.
 */
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
    public class CustomListView : ListView
    {
        public CustomListView(ListViewCachingStrategy strategy) : base(Device.OS == TargetPlatform.iOS ? ListViewCachingStrategy.RetainElement : strategy)
        {
        }
    }
}
