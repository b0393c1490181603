using Tizen.Tv.App.CoBA.Edenview.NUI;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System;
using Xunit;

namespace FrontEnd.Tests.HomeUI
{
    /// <summary>The home UI's recent app (RecentAppManager): whether the last-used app can be offered and the id it keeps.</summary>
    [Collection("HomeUIState")]
    public class RecentAppTests
    {
        [Fact]
        public void AnAppTheAppDatabaseDoesNotListAsShownIsNotKeptAsTheRecentApp()
        {
            // An installed app of the downloadable apps' database (the stand-in's), whose info gives no is_hidden "0".
            string appId = "web.newsreader";
            Vconf.SetString("memory/eden/recent_app_id", "");

            var supported = new RecentAppManager().GetRecentAppInfo(ref appId);

            Assert.Equal(RecentAppSupportType.NotSupported, supported);
            Assert.Equal("", Vconf.GetString("memory/eden/recent_app_id"));
        }
    }
}
