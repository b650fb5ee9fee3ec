// The methods of the web service stand-in: a table of method name -> request type, answer type and
// handler, and the plain helpers they share (keep a posted record, filter kept records, make a report).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using BO;

namespace ErpServer
{
    /// <summary>One request: the posted BO, the same as JSON, the store and this service's base URL.</summary>
    internal sealed class Call
    {
        public object Req;
        public JsonObject J;
        public Store S;
        public string Base;

        /// <summary>A posted field as text.</summary>
        public string Q(string name) => J.S(name);
    }

    internal sealed partial class Api
    {
        private sealed class Method
        {
            public Type Req;
            public Type Resp;
            public Func<Call, object> Fn;
        }

        private readonly Dictionary<string, Method> _methods = new Dictionary<string, Method>(StringComparer.OrdinalIgnoreCase);

        public Store Store { get; }

        public Api(Store store)
        {
            Store = store;
            RegisterSetup();
            RegisterTracking();
            RegisterOrdering();
        }

        private void On<TReq, TResp>(string name, Func<Call, TResp> fn)
        {
            _methods.Add(name, new Method { Req = typeof(TReq), Resp = typeof(TResp), Fn = c => fn(c) });
        }

        public struct Answer
        {
            public int Status;
            public byte[] Body;
        }

        public Answer Handle(string method, string httpMethod, byte[] body, string baseUrl)
        {
            // Test/{n}: the app's alive check (a GET) looks for "Success" in the answer.
            if (method.StartsWith("Test/", StringComparison.OrdinalIgnoreCase) || method.Equals("Test", StringComparison.OrdinalIgnoreCase))
                return new Answer { Status = 200, Body = Bo.Write(typeof(string), "Success") };

            if (!_methods.TryGetValue(method, out var m))
                return new Answer { Status = 404 };

            object req;
            JsonObject json;
            try
            {
                req = Bo.Read(m.Req, body);
                json = Bo.ToNode(req);
            }
            catch (Exception)
            {
                return new Answer { Status = 400 };
            }

            object resp;
            lock (Store.Gate)
            {
                resp = m.Fn(new Call { Req = req, J = json, S = Store, Base = baseUrl });
            }
            return new Answer { Status = 200, Body = Bo.Write(m.Resp, resp) };
        }

        // ---------------------------------------------------------------- dates

        internal static string Today => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        internal static string Now => DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture);

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd hh:mm:ss tt", "yyyy-MM-dd hh:mm tt", "yyyy-MM-dd HH:mm",
            "yyyy-MM-ddTHH:mm:ss", "dd/MM/yyyy", "dd/MM/yyyy hh:mm:ss tt", "dd-MMM-yyyy", "MM/dd/yyyy", "M/d/yyyy",
            "M/d/yyyy h:mm:ss tt", "yyyy/MM/dd",
        };

        /// <summary>A date or date and time the app wrote, parsed (null when it is none).</summary>
        internal static DateTime? ParseDate(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            s = s.Trim();
            if (DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d)) return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
            return null;
        }

        /// <summary>The date part as yyyy-MM-dd (or the text itself when it is no date).</summary>
        internal static string Day(string s)
        {
            var d = ParseDate(s);
            return d.HasValue ? d.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : (s ?? "");
        }

        // ---------------------------------------------------------------- keeping records

        /// <summary>
        /// Keeps a posted record in table by its key field(s) and its op field: op 3 deletes; any other op
        /// updates the record with that key (posted members that are not null replace the kept ones) or
        /// inserts it, a blank single key getting a new one. fill sets server fields (row, isNew); check may
        /// refuse the record with a message. Answers a Result_BO whose _Ref_No is the record's key.
        /// </summary>
        internal Result_BO Save(Call c, string table, string key, string opField = "_op",
            Action<JsonObject, bool> fill = null, Func<JsonObject, bool, string> check = null, params string[] moreKeys)
        {
            var keys = new[] { key }.Concat(moreKeys).ToArray();
            var rows = c.S.T(table);
            string op = (c.Q(opField) ?? "").Trim();
            bool keyGiven = keys.All(k => !Bo.Blank(c.Q(k)));
            JsonObject found = keyGiven ? rows.FirstOrDefault(r => keys.All(k => Eq(r.S(k), c.Q(k)))) : null;

            if (op == "3")
            {
                if (found == null) return Fail("Record not found.");
                rows.Remove(found);
                c.S.Save();
                return Ok("Deleted successfully.", found.S(key));
            }

            if (found != null)
            {
                var merged = (JsonObject)found.DeepClone();
                Merge(merged, c.J, KeptOnEdit.GetValueOrDefault(table));
                string err = check?.Invoke(merged, false);
                if (err != null) return Fail(err);
                fill?.Invoke(merged, false);
                rows[rows.IndexOf(found)] = merged;
                c.S.Save();
                return Ok("Updated successfully.", merged.S(key));
            }

            var row = (JsonObject)c.J.DeepClone();
            if (Bo.Blank(row.S(key)) && keys.Length == 1) row[key] = c.S.NextId(table);
            string error = check?.Invoke(row, true);
            if (error != null) return Fail(error);
            fill?.Invoke(row, true);
            rows.Add(row);
            c.S.Save();
            return Ok("Saved successfully.", row.S(key));
        }

        /// <summary>Fields an edit keeps when it posts them blank: the screens that edit these records do not set them (the
        /// officer who took an order and its status until a status step sets it, a collection's status, a travel's address, a
        /// leave's entry date and status, a support message's date).</summary>
        private static readonly Dictionary<string, string[]> KeptOnEdit = new Dictionary<string, string[]>
        {
            ["sales_order"] = new[] { "_order_by_user_id", "_order_by_name", "_status_code" },
            ["collection"] = new[] { "_cs_id" },
            ["travelling"] = new[] { "_add" },
            ["leave"] = new[] { "_entry_date", "_status" },
            ["support"] = new[] { "_sd" },
        };

        /// <summary>Posted members that are not null replace the kept ones; those in keep only when they are not blank.</summary>
        internal static void Merge(JsonObject into, JsonObject posted, string[] keep = null)
        {
            foreach (var kv in posted)
                if (kv.Value != null && !(keep != null && keep.Contains(kv.Key) && string.IsNullOrWhiteSpace(posted.S(kv.Key))))
                    into[kv.Key] = kv.Value.DeepClone();
        }

        internal static Result_BO Ok(string message, string reference = null) =>
            new Result_BO { _Result = true, _Message = message, _Ref_No = reference };

        internal static Result_BO Fail(string message) => new Result_BO { _Result = false, _Message = message };

        internal static bool Eq(string a, string b) =>
            string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

        // ---------------------------------------------------------------- filtering kept records

        /// <summary>
        /// The rows that match the posted filters. Each spec is "q=r" (posted field q equals row field r),
        /// "q=@u.f" (posted q equals field f of the user whose id is row field u), or "from..to=r" (row
        /// date r within the posted dates). A posted value that is empty, "0" or "All" filters nothing, nor
        /// does a row value that is empty.
        /// </summary>
        internal IEnumerable<JsonObject> Where(Call c, IEnumerable<JsonObject> rows, params string[] specs)
        {
            return Where(c.J, rows, specs);
        }

        internal IEnumerable<JsonObject> Where(JsonObject q, IEnumerable<JsonObject> rows, params string[] specs)
        {
            var result = rows;
            foreach (var spec in specs)
            {
                int eq = spec.IndexOf('=');
                string left = spec.Substring(0, eq), right = spec.Substring(eq + 1);
                int range = left.IndexOf("..", StringComparison.Ordinal);
                if (range >= 0)
                {
                    var from = ParseDate(q.S(left.Substring(0, range)));
                    var to = ParseDate(q.S(left.Substring(range + 2)));
                    if (from == null && to == null) continue;
                    string field = right;
                    result = result.Where(r =>
                    {
                        var d = ParseDate(r.S(field));
                        if (d == null) return true;
                        return (from == null || d.Value.Date >= from.Value.Date) && (to == null || d.Value.Date <= to.Value.Date);
                    }).ToList();
                    continue;
                }
                string want = q.S(left);
                if (Bo.Blank(want)) continue;
                if (right.StartsWith("@", StringComparison.Ordinal))
                {
                    int dot = right.IndexOf('.');
                    string userField = right.Substring(1, dot - 1), attr = right.Substring(dot + 1);
                    result = result.Where(r =>
                    {
                        string v = User(r.S(userField)).S(attr);
                        return string.IsNullOrEmpty(v) || Eq(v, want);
                    }).ToList();
                }
                else
                {
                    result = result.Where(r =>
                    {
                        string v = r.S(right);
                        return string.IsNullOrEmpty(v) || Eq(v, want);
                    }).ToList();
                }
            }
            return result;
        }

        // ---------------------------------------------------------------- reports

        private static readonly HashSet<string> ReportNoise = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "_op", "_op1", "_op2", "_Proc_Option", "_option", "_cc", "_c_code", "_xml", "_xml_str", "_res_status",
            "_res_message", "_img_byte", "_pwd", "_token", "_entry_by", "_eby",
        };

        /// <summary>A Report_BO whose bytes list the rows as text, one line per record.</summary>
        internal static Report_BO Report(string title, IEnumerable<JsonObject> rows, params string[] fields)
        {
            var list = rows.ToList();
            var sb = new StringBuilder();
            sb.Append(title).Append('\n');
            foreach (var r in list)
            {
                IEnumerable<string> names = fields.Length > 0
                    ? fields
                    : r.Where(kv => kv.Value is JsonValue && !ReportNoise.Contains(kv.Key)).Select(kv => kv.Key);
                var parts = new List<string>();
                foreach (var n in names)
                {
                    string v = r.S(n);
                    if (!string.IsNullOrEmpty(v)) parts.Add(n + "=" + v);
                }
                sb.Append(string.Join("; ", parts)).Append('\n');
            }
            if (list.Count == 0) sb.Append("No record found.\n");
            sb.Append(list.Count).Append(" record(s)\n");
            return new Report_BO
            {
                _res_status = true,
                _res_message = list.Count + " record(s)",
                _File_Byte = Encoding.UTF8.GetBytes(sb.ToString()),
            };
        }

        /// <summary>The title of a report: the report file name the app asked for, else the method's subject.</summary>
        internal static string Title(Call c, string fallback)
        {
            foreach (var f in new[] { "_report_file_name", "_rpt_file_name", "_Report_File_Name", "_rpt_fn" })
            {
                string v = c.Q(f);
                if (!string.IsNullOrWhiteSpace(v)) return v;
            }
            return fallback;
        }

        // ---------------------------------------------------------------- people and organisation

        private static readonly JsonObject None = new JsonObject();

        /// <summary>The kept user with this id (or user name); an empty object when there is none.</summary>
        internal JsonObject User(string id)
        {
            if (string.IsNullOrWhiteSpace(id)) return None;
            var users = Store.T("user");
            return users.FirstOrDefault(u => Eq(u.S("_id"), id)) ?? None;
        }

        internal IEnumerable<JsonObject> Users(string cc) =>
            Store.T("user").Where(u => Bo.Blank(cc) || Eq(u.S("_cc"), cc));

        internal string DeptName(string code) => NameOf("department", code);
        internal string LocName(string code) => NameOf("location", code);
        internal string DesigName(string code) => NameOf("designation", code);

        private string NameOf(string table, string code)
        {
            if (string.IsNullOrWhiteSpace(code)) return "";
            return Store.T(table).FirstOrDefault(r => Eq(r.S("_uni_id"), code)).S("_name") ?? "";
        }

        /// <summary>The user's shown name: the full name, else the user name.</summary>
        internal static string FullName(JsonObject u)
        {
            string fn = u.S("_fn");
            return string.IsNullOrWhiteSpace(fn) ? (u.S("_nm") ?? "") : fn;
        }

        /// <summary>Adds the user's names to a row: name, designation, department and location, under the given members.</summary>
        internal void AddUser(JsonObject row, string userId, string name = null, string desig = null, string dept = null, string loc = null, string mobile = null)
        {
            var u = User(userId);
            if (name != null) row[name] = FullName(u);
            if (desig != null) row[desig] = DesigName(u.S("_des"));
            if (dept != null) row[dept] = DeptName(u.S("_dept"));
            if (loc != null) row[loc] = LocName(u.S("_loc"));
            if (mobile != null) row[mobile] = u.S("_mob") ?? "";
        }

        /// <summary>The rows of the XML string that the app makes from a DataTable: each row as column -> text.</summary>
        internal static List<Dictionary<string, string>> XmlRows(string xml)
        {
            var rows = new List<Dictionary<string, string>>();
            if (string.IsNullOrWhiteSpace(xml)) return rows;
            try
            {
                var doc = System.Xml.Linq.XDocument.Parse(xml);
                foreach (var e in doc.Descendants())
                {
                    var children = e.Elements().ToList();
                    if (children.Count == 0)
                    {
                        // A row written as attributes: <row uc="1001" />
                        if (e.HasAttributes && e.Parent != null)
                            rows.Add(e.Attributes().Where(a => !a.IsNamespaceDeclaration)
                                .GroupBy(a => a.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value.Trim()));
                        continue;
                    }
                    if (children.Any(x => x.HasElements)) continue;
                    rows.Add(children.GroupBy(x => x.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value.Trim()));
                }
            }
            catch (Exception) { }
            return rows;
        }

        /// <summary>The values of one column of such an XML string.</summary>
        internal static List<string> XmlColumn(string xml, string column) =>
            XmlRows(xml).Where(r => r.ContainsKey(column)).Select(r => r[column]).Where(v => v != "").ToList();

        internal static JsonArray Array(IEnumerable<string> values)
        {
            var a = new JsonArray();
            foreach (var v in values) a.Add(v);
            return a;
        }

        internal static List<string> Strings(JsonObject row, string name) =>
            (row[name] as JsonArray ?? new JsonArray()).Select(x => x is JsonValue v ? Bo.Scalar(v) : null).Where(x => x != null).ToList();
    }
}
