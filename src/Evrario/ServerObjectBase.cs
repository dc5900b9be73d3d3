/*
 * Fills an object's fields from a JSON token. Fill rebuilds the key-to-field table by calling the
 * overridable AddMappings, where subclasses call AddMapping once per field. It then converts each
 * present, non-null value through ServerObjectFactory.Convert and sets it by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Evrario
{
    [Serializable]
    public class ServerObjectBase
    {
        [NonSerialized] private Dictionary<string, FieldInfo> m_mappings;

        protected virtual void AddMappings()
        {
        }

        protected void AddMapping<T>(string key, Expression<Func<T>> field)
        {
            // The lambda body must be a plain field access such as () => gdpr. A property or any
            // other expression fails one of the casts. This only works while Fill runs
            // AddMappings, because the table is created there.
            m_mappings[key] = (FieldInfo)((MemberExpression)field.Body).Member;
        }

        internal void Fill(JToken data)
        {
            m_mappings = new Dictionary<string, FieldInfo>();
            AddMappings();
            foreach (KeyValuePair<string, FieldInfo> mapping in m_mappings)
            {
                JToken value = data[mapping.Key];
                // A key that is missing or holds JSON null leaves the field's current value
                // untouched.
                if (value != null && value.Type != JTokenType.Null)
                {
                    mapping.Value.SetValue(this, ServerObjectFactory.Convert(value, mapping.Value.FieldType));
                }
            }
        }
    }
}
