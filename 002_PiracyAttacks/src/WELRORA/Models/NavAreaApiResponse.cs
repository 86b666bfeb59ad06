using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELRORA.Models
{
    /// <summary>
    /// The backend's summary of all areas and when it was made.
    /// </summary>
    public class NavAreaApiResponse
    {
        [JsonProperty("Coordinators")]
        public List<NavAreaApiSummaryHeader> Coordinators { get; set; } = new List<NavAreaApiSummaryHeader>();

        [JsonProperty("Timestamp")]
        public DateTime Timestamp { get; set; }
    }
}
