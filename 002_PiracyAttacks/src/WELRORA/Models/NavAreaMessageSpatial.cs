/*
 * Holds one entry of a message's WKT list: a geometry string, an optional area and an ID.
 */
using Newtonsoft.Json;

namespace WELRORA.Models
{
    public class NavAreaMessageSpatial
    {
        [JsonProperty("Spatial")]
        public string Spatial { get; set; }

        [JsonProperty("Area")]
        public double? Area { get; set; }

        [JsonProperty("ID")]
        public int ID { get; set; }
    }
}
