/*
 * Holds a static registry from type names to ServerObjectBase subclasses and converts JSON tokens
 * to a requested type. Server objects are created here and filled by ServerObjectBase.Fill, which
 * calls back into Convert for each mapped field, so nested server objects recurse through both
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Evrario
{
    public static class ServerObjectFactory
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static void RegisterType<T>(string typeName) where T : ServerObjectBase
        {
            // Registering the same name again replaces the earlier type.
            s_types[typeName] = typeof(T);
        }

        internal static Type GetRegisteredType(string typeName)
        {
            Type type;
            // A null name is looked up as the empty string instead of throwing, and an unknown
            // name gives null.
            s_types.TryGetValue(typeName ?? string.Empty, out type);
            return type;
        }

        // Registered objects are filled by their mapping keys, arrays of them item by item, anything else by field names.
        internal static object Convert(JToken token, Type type)
        {
            // JSON null gives null whatever the requested type. Fill never passes one, but array
            // items can be null.
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            Type element = type.GetElementType();
            // For a non-array type GetElementType is null, but IsArray fails first, so
            // IsAssignableFrom never sees it.
            if (type.IsArray && typeof(ServerObjectBase).IsAssignableFrom(element))
            {
                // A JSON array of three objects gives a length-3 array whose items are each
                // created and filled on their own.
                Array array = Array.CreateInstance(element, token.Count());
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Convert(token[i], element), i);
                }
                return array;
            }
            if (typeof(ServerObjectBase).IsAssignableFrom(type))
            {
                // Activator needs a public parameterless constructor on the target type.
                ServerObjectBase obj = (ServerObjectBase)Activator.CreateInstance(type);
                obj.Fill(token);
                return obj;
            }
            // Everything else, including arrays of plain types, is left to Json.NET's ToObject.
            return token.ToObject(type);
        }
    }
}
