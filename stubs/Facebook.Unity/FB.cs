// Stands in for the Facebook SDK (Facebook.Unity): app events are only logged, and a graph request answers with a blank placeholder texture.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
    public enum HttpMethod { GET }

    public delegate void FacebookDelegate<T>(T result);

    public interface IGraphResult {
        Texture2D Texture { get; }
    }

    public static class AppEventParameterName {
        public const string ContentID = "fb_content_id";
    }

    public static class FB {
        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters) {
            Debug.Log("FB.LogPurchase " + logPurchase + " " + currency + " " + string.Join(", ", parameters));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback) {
            callback(new GraphResult { Texture = new Texture2D { name = query } });
        }

        private class GraphResult : IGraphResult {
            public Texture2D Texture { get; set; }
        }
    }
}
