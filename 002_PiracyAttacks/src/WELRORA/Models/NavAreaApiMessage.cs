/*
 * Maps a navigational warning message from JSON through the Newtonsoft property names, then
 * derives display values that are marked JsonIgnore, so they are never serialized.
 * PrefixYearNumber, DateTimeGroup and Description are joined into CopyText. HasWkt guards reading
 * the WKT list of spatial entries.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELRORA.Models
{
    public class NavAreaApiMessage
    {
        [JsonProperty("Prefix")]
        public string Prefix { get; set; }

        [JsonProperty("Location")]
        public string Location { get; set; }

        [JsonProperty("ID")]
        public int ID { get; set; }

        [JsonProperty("New")]
        public bool New { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("Year")]
        public string Year { get; set; }

        [JsonProperty("Number")]
        public string Number { get; set; }

        [JsonProperty("Start")]
        public DateTime Start { get; set; }

        [JsonProperty("DateTimeGroup")]
        public string DateTimeGroup { get; set; }

        [JsonProperty("Cancelled")]
        public DateTime? Cancelled { get; set; }

        [JsonProperty("NavAreaHeader")]
        public string NavAreaHeader { get; set; }
        [JsonIgnore]
        public string PrefixYearNumber {
            // Joins prefix and number, then adds the year after a slash; Prefix "X", Number "7",
            // Year "21" gives "X7/21".
            get { return string.Format("{0}{1}/{2}", Prefix, Number, Year); }
        }
        [JsonIgnore]
        public string DateFormatted {
            get {
                // DateTime.MinValue is the default when Start was absent from the JSON or never
                // set, and it yields an empty string.
                if(Start == DateTime.MinValue)
                {
                    return "";
                }
                // A time of exactly midnight is treated as date-only and shown as day/month/year.
                // Any other time falls through to ToString(), which uses the current culture's
                // format.
                if(Start.Hour == 0 && Start.Minute == 0&& Start.Second == 0)
                {
                    return Start.ToString("dd/MM/yyyy");
                }
                return Start.ToString();
            }
        }
        [JsonProperty("lastupdate")]
        public DateTime lastupdate { get; set; }

        [JsonProperty("WKT")]
        public List<NavAreaMessageSpatial> WKT { get; set; }

        [JsonProperty("Intersects")]
        public bool Intersects { get; set; }

        [JsonProperty("area")]
        public long area { get; set; }
        [JsonIgnore]
        public bool HasWkt {
            // Both a null list and an empty list give false.
            get { return WKT != null && WKT.Count > 0; }
        }
        [JsonIgnore]
        public string CopyText {
            // Environment.NewLine separates the three parts, so the line break depends on the
            // platform.
            get { return PrefixYearNumber + Environment.NewLine + DateTimeGroup  + Environment.NewLine + Description; }
        }

    }
}
