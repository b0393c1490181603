/*
 * Wraps one genre entry's UIData. The full constructor fills in the genre id, position and title;
 * the parameterless one gives GenreManager a default for keys it cannot find.
 */
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Service.CoBA.Common;
using System.Text.Json;
using Tizen.TV.Broadcast.TVService;
using static Tizen.TV.Broadcast.TVService.Types.NavigationMode;
using System.Text.Json.Nodes;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.System;
using Tizen.TV.Broadcast.BroadcastAppUtil;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    class GenreData
    {
        // UI Data
        public UIData UIData { get { return uiData; } }
        private UIData uiData = new UIData();

        public GenreData() { }

        public GenreData(string _genreId, int _index,
            string _title = "")
        {
            uiData.genre_id = _genreId;
            // index is the position at which SetGenreData added the entry, counting from 0.
            uiData.index = _index;
            uiData.title = _title;
        }
    }
}
