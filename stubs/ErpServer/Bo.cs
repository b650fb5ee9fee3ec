// JSON as the app's DataContractJsonSerializer writes and reads the BO types: requests are read and
// answers written by that same serializer, and stored records (JSON objects) are shaped into a BO type
// member by member (public fields and read/write properties, the members the serializer uses).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.Json.Nodes;

namespace ErpServer
{
    internal static class Bo
    {
        private static readonly ConcurrentDictionary<Type, DataContractJsonSerializer> Serializers =
            new ConcurrentDictionary<Type, DataContractJsonSerializer>();

        private static DataContractJsonSerializer Ser(Type t) => Serializers.GetOrAdd(t, x => new DataContractJsonSerializer(x));

        public static object Read(Type t, byte[] body)
        {
            if (body == null || body.Length == 0) return Activator.CreateInstance(t);
            using (var ms = new MemoryStream(body)) return Ser(t).ReadObject(ms);
        }

        public static byte[] Write(Type t, object o)
        {
            using (var ms = new MemoryStream())
            {
                Ser(t).WriteObject(ms, o);
                return ms.ToArray();
            }
        }

        /// <summary>The object as the serializer writes it, as a JSON object.</summary>
        public static JsonObject ToNode(object o) => (JsonObject)JsonNode.Parse(Encoding.UTF8.GetString(Write(o.GetType(), o)));

        // ---- shaping a stored record into a BO type ----

        private sealed class Member
        {
            public string Name;
            public Type Type;
            public Action<object, object> Set;
        }

        private static readonly ConcurrentDictionary<Type, Member[]> MemberCache = new ConcurrentDictionary<Type, Member[]>();

        private static Member[] Members(Type t) => MemberCache.GetOrAdd(t, x =>
        {
            var list = new List<Member>();
            foreach (var f in x.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsInitOnly) list.Add(new Member { Name = f.Name, Type = f.FieldType, Set = f.SetValue });
            foreach (var p in x.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.SetMethod.IsPublic)
                    list.Add(new Member { Name = p.Name, Type = p.PropertyType, Set = p.SetValue });
            return list.ToArray();
        });

        /// <summary>The member names of a BO type.</summary>
        public static IEnumerable<string> Names(Type t) => Members(t).Select(m => m.Name);

        /// <summary>A new T (its own defaults) with every member that src holds set from src.</summary>
        public static T Shape<T>(JsonObject src) where T : new() => (T)Shape(typeof(T), src);

        public static object Shape(Type t, JsonObject src)
        {
            object o = Activator.CreateInstance(t);
            if (src == null) return o;
            foreach (var m in Members(t))
            {
                if (!src.TryGetPropertyValue(m.Name, out var v) || v == null) continue;
                if (Convert(v, m.Type, out object value)) m.Set(o, value);
            }
            return o;
        }

        public static List<T> ShapeAll<T>(IEnumerable<JsonObject> rows) where T : new() => rows.Select(Shape<T>).ToList();

        private static bool Convert(JsonNode v, Type target, out object value)
        {
            value = null;
            try
            {
                if (target == typeof(string))
                {
                    if (v is JsonValue sv) { value = Scalar(sv); return true; }
                    return false;
                }
                if (target == typeof(byte[]))
                {
                    if (v is JsonArray arr) { value = arr.Select(x => (byte)x.GetValue<int>()).ToArray(); return true; }
                    return false;
                }
                if (target == typeof(bool))
                {
                    if (!(v is JsonValue bv)) return false;
                    if (bv.TryGetValue(out bool b)) { value = b; return true; }
                    string s = Scalar(bv);
                    value = s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "A";
                    return true;
                }
                if (target == typeof(int) || target == typeof(long) || target == typeof(decimal) || target == typeof(double) || target == typeof(float))
                {
                    if (!(v is JsonValue nv)) return false;
                    string s = Scalar(nv);
                    if (!decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal d)) return false;
                    value = System.Convert.ChangeType(d, target, CultureInfo.InvariantCulture);
                    return true;
                }
                if (target.IsGenericType && target.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (!(v is JsonArray arr)) return false;
                    var item = target.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(target);
                    foreach (var x in arr)
                        if (x != null && Convert(x, item, out object iv)) list.Add(iv);
                    value = list;
                    return true;
                }
                if (target.IsClass && v is JsonObject obj)
                {
                    value = Shape(target, obj);
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>A JSON scalar as text: strings as they are, numbers invariant, booleans True/False.</summary>
        public static string Scalar(JsonValue v)
        {
            if (v.TryGetValue(out string s)) return s;
            if (v.TryGetValue(out bool b)) return b ? "True" : "False";
            return v.ToJsonString();
        }

        // ---- reading and writing fields of a record ----

        /// <summary>A member of a record as text (null when missing, null or not a scalar).</summary>
        public static string S(this JsonObject o, string name)
        {
            if (o == null || !o.TryGetPropertyValue(name, out var v) || v == null) return null;
            return v is JsonValue jv ? Scalar(jv) : null;
        }

        /// <summary>A member as a decimal (0 when missing or not a number).</summary>
        public static decimal D(this JsonObject o, string name)
        {
            decimal.TryParse(o.S(name) ?? "", NumberStyles.Float, CultureInfo.InvariantCulture, out decimal d);
            return d;
        }

        public static void Put(this JsonObject o, string name, string value) => o[name] = value;

        /// <summary>A value that filters nothing: empty, "0", "All", "-1".</summary>
        public static bool Blank(string v)
        {
            if (v == null) return true;
            v = v.Trim();
            return v == "" || v == "0" || v == "-1" || v.Equals("All", StringComparison.OrdinalIgnoreCase) || v.Equals("null", StringComparison.OrdinalIgnoreCase);
        }

        public static string Num(decimal d) => d.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
