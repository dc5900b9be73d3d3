/*
 * The constructor parses the text, which throws a JsonException on bad JSON, and converts each hit
 * whose type is registered with ServerObjectFactory, keyed by id. Getters reuse that object when
 * it is of the requested type; otherwise they convert the hit's data anew, so the same hit may be
 * read as several types.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Evrario
{
    // A response: {"hits":[{"id","type","data"}], "order":[ids], "helper":{...}}; hits of registered types are built at once.
    public class ResponseObjectHandler
    {
        private readonly JObject m_json;
        private readonly List<JToken> m_hits;
        private readonly Dictionary<string, object> m_objects = new Dictionary<string, object>();

        public ResponseObjectHandler(string text)
        {
            m_json = JObject.Parse(text);
            m_hits = m_json["hits"] != null ? m_json["hits"].ToList() : new List<JToken>();
            foreach (JToken hit in m_hits)
            {
                System.Type type = ServerObjectFactory.GetRegisteredType((string)hit["type"]);
                if (type != null)
                {
                    // With duplicate ids, the later hit's object is kept.
                    m_objects[(string)hit["id"]] = ServerObjectFactory.Convert(hit["data"], type);
                }
            }
        }

        public int GetNumHits()
        {
            return m_hits.Count;
        }

        public T GetHit<T>(string id)
        {
            JToken hit = m_hits.Find(h => (string)h["id"] == id);
            // An unknown id gives default(T).
            return hit == null ? default(T) : Get<T>(hit);
        }

        public T GetHitFromIndex<T>(int index)
        {
            // The index must be below GetNumHits, or the List indexer throws.
            return Get<T>(m_hits[index]);
        }

        public string[] GetOrder()
        {
            // Without an order array, the hits' own order is used.
            return m_json["order"] != null ? m_json["order"].ToObject<string[]>() : m_hits.Select(h => (string)h["id"]).ToArray();
        }

        public T GetHelperObject<T>()
        {
            return (T)ServerObjectFactory.Convert(m_json["helper"], typeof(T));
        }

        internal Dictionary<string, T> GetHits<T>(string type)
        {
            // ToDictionary throws when two hits of the type share an id.
            return m_hits.Where(h => (string)h["type"] == type).ToDictionary(h => (string)h["id"], h => Get<T>(h));
        }

        private T Get<T>(JToken hit)
        {
            object obj;
            if (m_objects.TryGetValue((string)hit["id"], out obj) && obj is T)
            {
                return (T)obj;
            }
            return (T)ServerObjectFactory.Convert(hit["data"], typeof(T));
        }
    }
}
