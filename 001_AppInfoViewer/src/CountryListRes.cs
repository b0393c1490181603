using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.Network.Connection;

namespace AppInfoViewer
{
    /*
     * Model class for each country received from server.
     */
    class Counrty
    {
        /// <summary>
        /// The properties are lowercase, but the JSON names are fixed by the attributes.
        /// </summary>
        [JsonPropertyName("countryCode")]
        public string countrycode { get; set; }

        [JsonPropertyName("countryName")]
        public string countryname { get; set; }
    }

    /*
     * Model class for Response for CountryList.
     */
    class CountryResList
    {
        [JsonPropertyName("stat")]
        public string Status { get; set; }

        /// <summary>
        /// Can be null when the server reports an error through ErrorData.
        /// </summary>
        [JsonPropertyName("countriesList")]
        public List<Counrty> CountryList { get; set; }

        [JsonPropertyName("err")]
        public ErrorData ErrorData { get; set; }
    }
    
    /*
     * Response for the request for CountryList
     */
    class CountryListResponse
    {
        [JsonPropertyName("rsp")]
        public CountryResList Response { get; set; }
    }
}
