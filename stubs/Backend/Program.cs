// Stand-in for the app's backend, which can't be had here: the three routes the app calls, computed
// from data/data.json beside it (areas with their coastal areas, and warnings that name their area
// in "area"), and the placeholder PNGs there. Every request must carry the app's signature.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Extensions;

namespace Backend
{
    public static class Program
    {
        const string Separator = "=================================================================";

        public static void Main(string[] args) => Create(args).Run();

        /// <summary>
        /// The backend, listening on http://localhost:5000 unless --urls says otherwise.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var appId = app.Configuration["AppId"] ?? "navarea-warnings-app";
            var appKey = app.Configuration["AppKey"] ?? "navarea-warnings-key";
            var folder = Path.Combine(AppContext.BaseDirectory, "data");
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "data.json")));

            app.Use(async (context, next) =>
            {
                var request = context.Request;
                using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(appKey));
                var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(appId + request.Method + request.GetEncodedUrl())));
                if (request.Headers.Authorization.ToString() != $"hmac {appId}:{signature}")
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                else
                    await next();
            });

            JsonArray WarningsOf(int id) =>
                new JsonArray(data["Warnings"].AsArray().Where(w => (int)w["area"] == id).Select(w => w.DeepClone()).ToArray());

            JsonNode Header(JsonNode area)
            {
                var warnings = WarningsOf((int)area["CoordinatorId"]);
                var cancelled = warnings.Count(w => w["Cancelled"] != null);
                return new JsonObject
                {
                    ["NavArea"] = (string)area["NavArea"],
                    ["Coordinator"] = (string)area["Coordinator"],
                    ["CoordinatorId"] = (int)area["CoordinatorId"],
                    ["MessageCount"] = warnings.Count,
                    ["Summary"] = $"{Separator}\nWARNINGS: {warnings.Count - cancelled} - CANCELLATIONS: {cancelled}\n{Separator}",
                    ["CoastalAreas"] = new JsonArray((area["CoastalAreas"]?.AsArray() ?? new JsonArray()).Select(Header).ToArray())
                };
            }

            app.MapGet("/api/NavareaSummary", () => Results.Text(new JsonObject
            {
                ["Coordinators"] = new JsonArray(data["Areas"].AsArray().Select(Header).ToArray()),
                ["Timestamp"] = DateTime.Now
            }.ToJsonString(), "application/json"));

            app.MapGet("/api/NavAreaApiMessage", (int id) => Results.Text(WarningsOf(id).ToJsonString(), "application/json"));

            app.MapGet("/NavareaImage/{id}", (int id) =>
            {
                var png = Path.Combine(folder, $"{id}.png");
                return File.Exists(png) ? Results.Bytes(File.ReadAllBytes(png), "image/png") : Results.NotFound();
            });

            return app;
        }
    }
}
