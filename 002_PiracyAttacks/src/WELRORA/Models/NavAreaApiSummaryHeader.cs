/*
 * Newtonsoft.Json model of one area in the backend's summary, each property read from the key of
 * its own name; coastal areas nest as further headers of the same type.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELRORA.Models
{
    /// <summary>
    /// One area with its counts, its coastal areas and, once fetched, its messages.
    /// </summary>
    public class NavAreaApiSummaryHeader
    {
        [JsonProperty("NavArea")]
        public string NavArea { get; set; }

        [JsonProperty("Coordinator")]
        public string Coordinator { get; set; }

        [JsonProperty("Summary")]
        public string Summary { get; set; }

        [JsonProperty("MessageCount")]
        public int MessageCount { get; set; }

        [JsonProperty("CombinedMessageCount")]
        public int CombinedMessageCount { get; set; }

        [JsonProperty("CoordinatorId")]
        public int CoordinatorId { get; set; }

        /// <summary>
        /// Both lists start empty, so JSON that lacks these keys leaves empty lists, not null.
        /// </summary>
        [JsonProperty("CoastalAreas")]
        public List<NavAreaApiSummaryHeader> CoastalAreas { get; set; } = new List<NavAreaApiSummaryHeader>();

        [JsonProperty("Messages")]
        public List<NavAreaApiMessage> Messages { get; set; } = new List<NavAreaApiMessage>();
    }
}
