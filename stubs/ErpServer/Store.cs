// The web service stand-in's records: named tables of JSON objects (the BO shapes the app posted),
// kept in one JSON file, written after each change and read at start.
// File shape: { "counters": { "table": 1003, ... }, "tables": { "table": [ { ...record... }, ... ] } }
// Lookup tables that no method of the app sets (e.g. "master" rows with _Unique_ID 4, 6, 22, 23, 24, 27,
// 28, 31, "tutorial", "package") ship in lookups/TABLE[.PART].json: a new store starts with them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ErpServer
{
    internal sealed class Store
    {
        private readonly Dictionary<string, List<JsonObject>> _tables = new Dictionary<string, List<JsonObject>>();
        private readonly Dictionary<string, long> _counters = new Dictionary<string, long>();

        /// <summary>Held by every request while it reads or changes the records.</summary>
        public readonly object Gate = new object();

        public string Path { get; }

        public Store(string path)
        {
            Path = path;
            Load();
        }

        /// <summary>The rows of a table (created empty when new).</summary>
        public List<JsonObject> T(string table)
        {
            if (!_tables.TryGetValue(table, out var rows))
            {
                rows = new List<JsonObject>();
                _tables[table] = rows;
            }
            return rows;
        }

        /// <summary>A new key for a table: 1001, 1002, ...</summary>
        public string NextId(string table)
        {
            _counters.TryGetValue(table, out long n);
            if (n < 1000) n = 1000;
            n++;
            _counters[table] = n;
            return n.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void Load()
        {
            if (!File.Exists(Path))
            {
                LoadLookups();
                return;
            }
            var root = JsonNode.Parse(File.ReadAllText(Path)) as JsonObject;
            if (root == null) return;
            if (root["counters"] is JsonObject counters)
                foreach (var kv in counters)
                    _counters[kv.Key] = kv.Value.GetValue<long>();
            if (root["tables"] is JsonObject tables)
                foreach (var kv in tables)
                    _tables[kv.Key] = (kv.Value as JsonArray ?? new JsonArray())
                        .OfType<JsonObject>()
                        .Select(o => (JsonObject)o.DeepClone())
                        .ToList();
        }

        /// <summary>A new store starts with the lookup rows that ship in lookups/TABLE[.PART].json (lists no method of the app sets).</summary>
        private void LoadLookups()
        {
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "lookups");
            if (!Directory.Exists(dir)) return;
            foreach (string file in Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                string table = System.IO.Path.GetFileNameWithoutExtension(file).Split('.')[0];
                T(table).AddRange((JsonNode.Parse(File.ReadAllText(file)) as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(o => (JsonObject)o.DeepClone()));
            }
        }

        public void Save()
        {
            var counters = new JsonObject();
            foreach (var kv in _counters) counters[kv.Key] = kv.Value;
            var tables = new JsonObject();
            foreach (var kv in _tables)
            {
                var arr = new JsonArray();
                foreach (var row in kv.Value) arr.Add(row.DeepClone());
                tables[kv.Key] = arr;
            }
            var root = new JsonObject { ["counters"] = counters, ["tables"] = tables };
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            string tmp = Path + ".tmp";
            File.WriteAllText(tmp, root.ToJsonString(new JsonSerializerOptions { WriteIndented = false }));
            File.Move(tmp, Path, true);
        }
    }
}
