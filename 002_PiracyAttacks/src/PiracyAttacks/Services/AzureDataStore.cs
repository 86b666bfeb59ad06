using WELRORA.Models;
using WELRORA.Auth;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace PiracyAttacks.Services
{
    /// <summary>
    /// Each instance owns its own HttpClient and its own held headers.
    /// </summary>
    public class AzureDataStore : IDataStore<NavAreaApiResponse>
    {
        HttpClient client;
        NavAreaApiResponse Headers;

        // Route all HttpClient requests through the custom delegating handler
        public AzureDataStore()
        {
            var handler = new CustomDelegatingHandler();
            // Every request passes through the custom handler before reaching the network.
            client = HttpClientFactory.Create(handler);

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // The request paths below start with "/", so they resolve from the host root and drop
            // any path part of the backend address.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

             // Starts empty, so a call without refresh, or a failed refresh, returns this instead
             // of null.
             Headers = new NavAreaApiResponse();
        }
        /// <summary>
        /// Get List of All NavArea Hdg's NAVAREAS ('A', 'C') and SUMMARY OF [WARNINGS - CANCELLATIONS - INFORMATION NEWS]
        /// </summary>
        /// <param name="forceRefresh">Fetch from the backend when true; otherwise the current headers are returned</param>
        /// <returns>Returns a list of NAVAREA headers from database</returns>
        public async Task<NavAreaApiResponse> GetNavareaData(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                var response = await client.GetAsync($"/api/NavareaSummary");

                // On a failed status the previously held headers are returned unchanged.
                if (response.IsSuccessStatusCode)
                {
                    var jsonfiles = await response.Content.ReadAsStringAsync();
                    // Deserialization runs on the thread pool, keeping the calling thread free.
                    Headers = await Task.Run(() => Newtonsoft.Json.JsonConvert.DeserializeObject<NavAreaApiResponse>(jsonfiles));
                }
            }
            return Headers;
        }

        /// <summary>
        /// Retrieve detailed messages for NavArea
        /// </summary>
        /// <param name="id">The navArea coordinator id (Valid only from /api/NavAreaApiSummaryHeader; Not Message Id)</param>
        /// <returns>List of NAVAREAMESSAGES</returns>
        public async Task<List<NavAreaApiMessage>> GetNavareaMessageAsync(int id = -1)
        {
            // The id is sent as given, including the default -1.
            var response = await client.GetAsync($"/api/NavAreaApiMessage?id={id}&compresscoastals=false&type=text");
            
            if (response.IsSuccessStatusCode)
            {
                var jsonfiles = await response.Content.ReadAsStringAsync();
                var messages = await Task.Run(() => Newtonsoft.Json.JsonConvert.DeserializeObject<List<NavAreaApiMessage>>(jsonfiles));
                
                return messages;
            }
            // Failure gives an empty list, so callers can enumerate without a null check.
            return new List<NavAreaApiMessage>();
        }

        /// <summary>
        /// Get a Navareas Map PNG Image
        /// </summary>
        /// <param name="id">The navArea coordinator id (Valid only from /api/NavAreaApiSummaryHeader; Not Message Id)</param>
        /// <returns>Image data</returns>
        public async Task<KeyValuePair<string, byte[]>> GetNavareaImageAsync(int id = -1)
        {
            var response = await client.GetAsync($"/NavareaImage/{id}");
            if (response.IsSuccessStatusCode)
            {
                var bytes = await response.Content.ReadAsByteArrayAsync();
                // The key is the id plus ".png"; for example, 12 gives "12.png".
                return new KeyValuePair<string, byte[]>($"{id}.png", bytes);
            }
            // On failure both the key and the bytes are null.
            return new KeyValuePair<string, byte[]>();
        }
    }
}
