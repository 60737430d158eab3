// Stand-in for the Facebook SDK (Facebook.Unity, Facebook.MiniJSON). Signed in when the environment
// variable FB_GRAPH names a JSON file; FB.API answers a query from it: the key is the query's path without
// its leading '/' and its '?' part, the value what the Graph API would return. A ".../picture" path
// answers a blank 100x100 texture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }
    public delegate void FacebookDelegate<T>(T result);

    public interface IGraphResult
    {
        string RawResult { get; }
        Texture2D Texture { get; }
    }

    class GraphResult : IGraphResult
    {
        public string RawResult { get; set; }
        public Texture2D Texture { get; set; }
    }

    public static class FB
    {
        static string Graph => Environment.GetEnvironmentVariable("FB_GRAPH");
        public static bool IsLoggedIn => !string.IsNullOrEmpty(Graph) && File.Exists(Graph);

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            string path = query.TrimStart('/').Split('?')[0];
            var result = new GraphResult();
            if (!IsLoggedIn) result.RawResult = "{\"error\":\"not signed in\"}";
            else if (path.EndsWith("/picture")) result.Texture = new Texture2D(100, 100);
            else
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(Graph));
                result.RawResult = doc.RootElement.TryGetProperty(path, out var v) ? v.GetRawText() : "{\"error\":\"unknown path\"}";
            }
            callback?.Invoke(result);
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            using var doc = JsonDocument.Parse(json);
            return Convert(doc.RootElement);
        }

        static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out var l) ? l : (object)e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null,
        };
    }
}
