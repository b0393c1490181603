/*
 * Checks the broadcast category helper: storing and reading the current category per TV mode, the
 * genre and virtual-channel genre lists, and the channel type names. Each call returns a success
 * flag and passes its data back through an out parameter; the expected names and ids come from the
 * categories file named above.
 */
using Tizen.TV.Broadcast.BroadcastAppUtil;
using Tizen.TV.Broadcast.TVService.Types;
using Xunit;

namespace FrontEnd.Tests.BroadcastAppUtil
{
    // The categories and channel-type names are stubs/native/broadcastapp-categories.txt; the current categories are
    // one per process, kept by the core's stand-in.
    public class CategoryUtilTests
    {
        [Fact]
        public void CurrentCategoryIsKeptPerTvMode()
        {
            // The stored categories outlive this util, so satellite ISDB must stay unset by every
            // other test for the last assertion to hold.
            var util = new CCCategoryUtil();
            var cable = new TvMode(AntennaMode.Cable, ServiceMode.DVB);

            Assert.True(util.SetCurrentCategory(cable, new CCNavigationModeInfo(Category.Genre, 2, SortMode.name)));
            Assert.True(util.GetCurrentCategory(cable, out CCNavigationModeInfo current));
            Assert.Equal(Category.Genre, current.getCategory());
            Assert.Equal(2UL, current.GetGenreId());
            Assert.False(util.GetCurrentCategory(new TvMode(AntennaMode.Satellite, ServiceMode.ISDB), out _));
        }

        [Fact]
        public void GenreCategoriesComeBackParsed()
        {
            // A default TvMode is enough; the genres come back in file order, with Sports at index
            // 1 and id 2.
            Assert.True(new CCCategoryUtil().GetGenreCategories(new TvMode(), out var genres));

            Assert.Equal(new[] { "News", "Sports", "Movies" }, genres.ConvertAll(g => g.Value));
            Assert.Equal(Category.Genre, genres[1].Key.getCategory());
            Assert.Equal(2UL, genres[1].Key.GetGenreId());
            Assert.False(genres[1].Key.IsVirtualChannelGenre());
        }

        [Fact]
        public void VirtualChannelsGenresAreTheVirtualOnes()
        {
            Assert.True(new CCCategoryUtil().GetVirtualChannelsGenre(new TvMode(), out var genres));

            var genre = Assert.Single(genres);
            Assert.Equal("Movies", genre.Value);
            Assert.Equal(101UL, genre.Key.GetGenreId());
            // Movies has id 101 here and the virtual flag, unlike the plain genres.
            Assert.True(genre.Key.IsVirtualChannelGenre());
        }

        [Fact]
        public void ChannelTypeStringIsNamedOrNull()
        {
            var util = new CCChInfoUtil();

            Assert.Equal("DTV", util.GetChannelTypeString(new TvMode(), 2));
            // An unknown type value gives null rather than an empty string.
            Assert.Null(util.GetChannelTypeString(new TvMode(), 99));
        }
    }
}
