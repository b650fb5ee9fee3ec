// PCL.svc stand-in, field tracking methods: locations, attendance, GPS-off times, customers and their
// visits, bills, tours, vehicle meter readings, collections, travelling, tasks, notifications, leave,
// holidays, weekends, support messages and the tracking dashboards and reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using BO;

namespace ErpServer
{
    internal sealed partial class Api
    {
        private void RegisterTracking()
        {
            // ---- locations, attendance, GPS off ----
            On<LT_Location_BO, Result_BO>("Set_LT_Location_Tracking_Ins_Upd_Del", c => AddTracks(c));
            On<LT_Location_BO, Result_BO>("Set_LT_Location_Tracking_Ins_Upd_Del_Backend", c => AddTracks(c));
            On<LT_Location_BO, Result_BO>("Set_LT_User_Attendance_Ins_Upd_Del", c =>
            {
                c.J["_ref"] = Store.NextId("attendance");   // the lists give the in and out record's reference
                return AddTrack(c, "attendance", "Attendance saved successfully.");
            });
            On<LT_GPS_Info_BO, Result_BO>("Set_LT_Location_Service_OFF_Ins", c =>
            {
                var row = (JsonObject)c.J.DeepClone();
                row["_cc"] = User(row.S("_uid")).S("_cc") ?? "";
                Store.T("gps_off").Add(row);
                Store.Save();
                return Ok("Saved successfully.");
            });
            On<LT_User_BO, List<LT_User_Location_Info_BO>>("Get_Lt_User_Location_Info_Current", CurrentLocations);
            On<LT_User_BO, List<LT_User_Location_Basic_BO>>("Get_Lt_User_Location_History_Single", c =>
            {
                string uid = Bo.Blank(c.Q("_eby")) ? c.Q("_id") : c.Q("_eby");
                var rows = Store.T("location_track").Where(r => Eq(r.S("_user_id"), uid));
                var from = ParseDate(c.Q("_fn"));
                var to = ParseDate(c.Q("_ln"));
                if (from != null && to != null && from.Value.TimeOfDay == TimeSpan.Zero && to.Value.TimeOfDay == TimeSpan.Zero) to = to.Value.AddDays(1).AddTicks(-1);
                rows = rows.Where(r =>
                {
                    var d = ParseDate(r.S("_loc_datetime"));
                    return d == null || ((from == null || d >= from) && (to == null || d <= to));
                });
                return rows.Select(LocationBasic).ToList();
            });
            On<LT_Report_BO, List<LT_User_Attendance_BO>>("Get_Lt_User_Attendance_Info", c => Bo.ShapeAll<LT_User_Attendance_BO>(AttendanceRows(c)));
            On<LT_Report_BO, Report_BO>("Report_Get_User_Attendance_Report", c => Report(Title(c, "User attendance"), AttendanceRows(c),
                "_dt", "_dnm", "_uid", "_nm", "_dg", "_dp", "_ln", "_i", "_ia", "_o", "_oa", "_dur"));
            On<LT_Report_BO, List<LT_GPS_Info_BO>>("Get_Lt_Location_Service_OFF_Info", c => Bo.ShapeAll<LT_GPS_Info_BO>(GpsOffRows(c)));
            On<LT_Report_BO, Report_BO>("Get_Lt_Location_Service_OFF_Report", c => Report(Title(c, "Location service off"), GpsOffRows(c), "_uid", "_st", "_et", "_dur"));
            On<LT_Report_BO, Report_BO>("Report_Get_Location_Info", c =>
            {
                var rows = Where(c, Store.T("location_track"), "_cc=_cc", "_sub_user_id=_user_id", "_from_date.._to_date=_loc_datetime",
                    "_dept_code=@_user_id._dept", "_loc_code=@_user_id._loc");
                return Report(Title(c, "Location information"), rows, "_user_id", "_loc_datetime", "_latitude", "_longitude", "_full_address",
                    "_area", "_sub_area", "_battery_per", "_speed");
            });

            // ---- customers ----
            On<LT_Customer_BO, Result_BO>("Set_LT_Customer_Ins_Upd_Del", c => Save(c, "customer", "_cid", fill: (r, isNew) =>
            {
                if (isNew && string.IsNullOrEmpty(r.S("_ref"))) r["_ref"] = r.S("_cid");
                r["_entry_date"] = r.S("_entry_date") ?? Today;
            }));
            On<LT_Customer_BO, List<LT_Customer_BO>>("Get_Lt_Customer_Info_New", c => Bo.ShapeAll<LT_Customer_BO>(CustomerRows(c)));
            On<LT_Customer_BO, List<LT_Customer_View_BO>>("Get_Lt_Customer_Short_Info", c =>
            {
                double.TryParse(c.Q("_lat"), NumberStyles.Float, CultureInfo.InvariantCulture, out double lat);
                double.TryParse(c.Q("_lng"), NumberStyles.Float, CultureInfo.InvariantCulture, out double lng);
                bool hasHere = lat != 0 || lng != 0;
                var list = new List<(double, LT_Customer_View_BO)>();
                foreach (var r in CustomerRows(c))
                {
                    var v = new LT_Customer_View_BO
                    {
                        _cid = r.S("_cid") ?? "", _cnm = r.S("_cnm") ?? "", _cad = r.S("_cad") ?? "", _lat = r.S("_lat") ?? "",
                        _lng = r.S("_lng") ?? "", _lnm = r.S("_lnm") ?? "", _unq_id = r.S("_cid") ?? "", _ty_nm = r.S("_ctype_nm") ?? "",
                        _off_nm = r.S("_onm") ?? "", _ct_nm = r.S("_ctype_nm") ?? "",
                    };
                    double dist = double.MaxValue;
                    if (hasHere && double.TryParse(v._lat, NumberStyles.Float, CultureInfo.InvariantCulture, out double clat)
                        && double.TryParse(v._lng, NumberStyles.Float, CultureInfo.InvariantCulture, out double clng))
                    {
                        dist = Km(lat, lng, clat, clng);
                        v._cdist = dist.ToString("0.##", CultureInfo.InvariantCulture);
                    }
                    list.Add((dist, v));
                }
                return (hasHere ? list.OrderBy(x => x.Item1) : (IEnumerable<(double, LT_Customer_View_BO)>)list).Select(x => x.Item2).ToList();
            });
            On<LT_Report_BO, Report_BO>("Get_Lt_Customer_Report", c =>
                Report(Title(c, "Customer information"), Where(c, Store.T("customer").Select(CustomerView), "_cc=_cc", "_loc_code=_lid", "_sub_user_id=_oid"),
                    "_cid", "_cnm", "_cad", "_cmo", "_cem", "_pnm", "_pmo", "_lnm", "_onm", "_ctype_nm", "_st", "_lat", "_lng"));

            // ---- customer visits ----
            On<LT_Visit_BO, Result_BO>("Set_LT_Customer_Visit_Ins_Upd_Del", c => Save(c, "visit", "_ref", fill: (r, isNew) =>
            {
                if (isNew && string.IsNullOrEmpty(r.S("_vdt"))) r["_vdt"] = Today;
                if (isNew) r["_endt"] = Now;
                r["_cc"] = r.S("_cc") ?? User(r.S("_uid")).S("_cc");
            }));
            On<LT_Visit_BO, Result_BO>("Set_LT_Customer_Visit_Feedback_Set", c =>
            {
                var row = Store.T("visit").FirstOrDefault(r => Eq(r.S("_ref"), c.Q("_ref")));
                if (row == null) return Fail("Visit not found.");
                bool clear = c.Q("_op") == "3";
                row["_sup_feedback_msg"] = clear ? "" : (c.Q("_fed") ?? "");
                row["_sup_feeback_by"] = clear ? "" : FullName(User(c.Q("_uid")));
                row["_sup_feedback_time"] = clear ? "" : Now;
                Store.Save();
                return Ok(clear ? "Deleted successfully." : "Saved successfully.", row.S("_ref"));
            });
            // Op 7 (the non-visit entry's edit list): only the non-visits, those whose visit type is not 1 (a physical visit).
            On<LT_Visit_BO, List<LT_Visit_BO>>("Get_Lt_Customer_Visit_Info", c =>
                Bo.ShapeAll<LT_Visit_BO>(VisitRows(c).Where(v => c.Q("_op") != "7" || !Eq(v.S("_vtc") ?? "1", "1"))));
            On<LT_Report_BO, Report_BO>("Get_Lt_Customer_Visit_Report", c =>
            {
                var rows = Where(c, Store.T("visit").Select(VisitView), "_cc=_cc", "_sub_user_id=_uid", "_from_date.._to_date=_vdt",
                    "_desig_code=_cid", "_op1=_vtc", "_dept_code=@_uid._dept", "_loc_code=@_uid._loc");
                return Report(Title(c, "Customer visit"), rows, "_ref", "_vdt", "_uid", "_onm", "_cid", "_cnm", "_cad", "_desc", "_fed", "_add", "_amt", "_fol", "_fdt");
            });

            // ---- bills, tours, LT collections ----
            On<LT_Bill_BO, Result_BO>("Set_LT_Bill_Ins_Upd_Del", c => Save(c, "bill", "_ref", fill: (r, isNew) =>
            {
                Dated("_bdt")(r, isNew);
                // The bill's amount: the sum of its fares, day/night allowance, postage, print and other costs.
                r["_bamt"] = Bo.Num(new[] { "_fare1", "_fare2", "_daynight", "_postage", "_print", "_others" }.Sum(f => r.D(f)));
            }));
            On<LT_Bill_BO, List<LT_Bill_BO>>("Get_Lt_Bill_Info", c => Bo.ShapeAll<LT_Bill_BO>(ByUser(c, "bill", "_bdt")));
            On<LT_Report_BO, Report_BO>("Get_Lt_Bill_Report", c => Report(Title(c, "Bill"), ByUserReport(c, "bill", "_bdt"),
                "_ref", "_bdt", "_uid", "_btpn", "_bdesc", "_bamt", "_distance_from", "_distance_to", "_distance", "_fare1", "_fare2"));
            On<LT_Tour_BO, Result_BO>("Set_LT_Tour_Ins_Upd_Del", c => Save(c, "tour", "_ref", fill: Dated("_tdt")));
            On<LT_Tour_BO, List<LT_Tour_BO>>("Get_Lt_Tour_Info", c => Bo.ShapeAll<LT_Tour_BO>(ByUser(c, "tour", "_tdt")));
            On<LT_Report_BO, Report_BO>("Get_Lt_Tour_Report", c => Report(Title(c, "Tour"), ByUserReport(c, "tour", "_tdt"), "_ref", "_tdt", "_uid", "_tloc", "_desc", "_fed"));
            On<LT_Collection_BO, Result_BO>("Set_LT_Collection_Ins_Upd_Del", c => Save(c, "lt_collection", "_ref", fill: Dated("_bdt")));
            On<LT_Collection_BO, List<LT_Collection_BO>>("Get_Lt_Collection_Info", c => Bo.ShapeAll<LT_Collection_BO>(ByUser(c, "lt_collection", "_bdt")));
            On<LT_Report_BO, Report_BO>("Get_Lt_Collection_Report", c =>
            {
                // The collections that visits carry (_amt) and the kept LT collections.
                var visits = Where(c, Store.T("visit").Select(VisitView).Where(v => v.D("_amt") != 0), "_cc=_cc", "_sub_user_id=_uid",
                    "_from_date.._to_date=_vdt", "_dept_code=@_uid._dept", "_loc_code=@_uid._loc");
                var rows = visits.Concat(ByUserReport(c, "lt_collection", "_bdt"));
                return Report(Title(c, "Collection"), rows, "_ref", "_vdt", "_bdt", "_uid", "_cnm", "_desc", "_amt");
            });

            // ---- vehicle meter readings: a day's first reading starts, a later one (or type 2) ends ----
            On<LT_Vehicle_BO, Result_BO>("Set_LT_Vehicle_Meter_Reading", c => Save(c, "vehicle", "_ref", fill: (r, isNew) =>
            {
                Dated("_bdt")(r, isNew);
                if (isNew) r["_entry_time"] = Now;
            }));
            On<LT_Vehicle_BO, List<LT_Vehicle_BO>>("Get_LT_Vehicle_Meter_Reading", c => Bo.ShapeAll<LT_Vehicle_BO>(VehicleDays(ByUser(c, "vehicle", "_bdt"))));
            On<LT_Report_BO, Report_BO>("Get_Lt_Vehicle_Report", c => Report(Title(c, "Vehicle meter"), VehicleDays(ByUserReport(c, "vehicle", "_bdt")),
                "_bdt", "_uid", "_nm", "_ref_s", "_bst", "_ref_e", "_bend", "_dist"));

            // ---- travelling ----
            On<LT_Travelling_BO, Result_BO>("Set_LT_Travelling_Ins_Upd_Del", c => Save(c, "travelling", "_uni_id", fill: (r, isNew) =>
            {
                Dated("_dt")(r, isNew);
                r["_cc"] = User(r.S("_uid")).S("_cc") ?? "";
            }));
            On<LT_Report_BO, List<LT_Travelling_BO>>("Get_Lt_User_Travelling_Info", c => Bo.ShapeAll<LT_Travelling_BO>(TravelRows(c)));
            On<LT_Report_BO, Report_BO>("Get_Lt_Travelling_Report", c => Report(Title(c, "Travelling"), TravelRows(c), "_uni_id", "_dt", "_uid", "_add", "_pur", "_tns", "_amt"));

            // ---- tasks: assigned to officers (with their feedback) and own ----
            On<LT_Task_BO, Result_BO>("Set_LT_Task_Assign_Ins_Upd_Del", c => Save(c, "task", "_rfn", fill: (r, isNew) =>
            {
                Dated("_td")(r, isNew);
                var to = XmlColumn(r.S("_xml"), "uc");
                if (to.Count > 0 || isNew) r["assigned"] = Array(to);
            }));
            On<LT_Report_BO, List<LT_Task_BO>>("Get_Lt_Task_Assigned_Info", c => Bo.ShapeAll<LT_Task_BO>(DoneOrPending(c, AssignedRows(c), r => r.S("_fd") != "")));
            On<LT_Task_BO, Result_BO>("Set_LT_Task_Feedback_Ins_Upd_Del", c =>
            {
                var task = Store.T("task").FirstOrDefault(t => Eq(t.S("_rfn"), c.Q("_rfn")));
                if (task == null) return Fail("Task not found.");
                var rows = Store.T("task_feedback");
                var row = rows.FirstOrDefault(f => Eq(f.S("_rfn"), c.Q("_rfn")) && Eq(f.S("_sid"), c.Q("_id")));
                if (c.Q("_op") == "3")
                {
                    if (row != null) rows.Remove(row);
                    Store.Save();
                    return Ok("Deleted successfully.", c.Q("_rfn"));
                }
                if (row == null) { row = new JsonObject { ["_rfn"] = c.Q("_rfn"), ["_sid"] = c.Q("_id") }; rows.Add(row); }
                row["_fm"] = c.Q("_fm") ?? "";
                row["_fd"] = Now;
                Store.Save();
                return Ok("Saved successfully.", c.Q("_rfn"));
            });
            On<LT_Report_BO, List<LT_Task_Feedback_BO>>("Get_Lt_Task_Feedback_Info", c =>
            {
                var task = Store.T("task").FirstOrDefault(t => Eq(t.S("_rfn"), c.Q("_ref_no")));
                if (task == null) return new List<LT_Task_Feedback_BO>();
                return Strings(task, "assigned").Select(sid =>
                {
                    var fb = Feedback(task.S("_rfn"), sid);
                    var x = new JsonObject { ["_sid"] = sid, ["_fm"] = fb.S("_fm") ?? "", ["_fd"] = fb.S("_fd") ?? "" };
                    AddUser(x, sid, name: "_nm", desig: "_dgn", dept: "_dtn", loc: "_ln", mobile: "_mob");
                    return Bo.Shape<LT_Task_Feedback_BO>(x);
                }).ToList();
            });
            On<LT_Report_BO, List<LT_Task_View_BO>>("Get_Lt_Task_Feedback_View_Info", c =>
            {
                string uid = Bo.Blank(c.Q("_sub_user_id")) ? c.Q("_user_id") : c.Q("_sub_user_id");
                var tasks = Where(c, Store.T("task"), "_from_date.._to_date=_td").Where(t => Strings(t, "assigned").Any(s => Eq(s, uid)));
                return tasks.Select(t =>
                {
                    var fb = Feedback(t.S("_rfn"), uid);
                    return new LT_Task_View_BO { _td = t.S("_td") ?? "", _tm = t.S("_tm") ?? "", _fm = fb.S("_fm") ?? "", _fd = fb.S("_fd") ?? "", _st = fb == null ? "Pending" : "Done" };
                }).ToList();
            });
            On<LT_Report_BO, Report_BO>("Get_Lt_Task_Report", c => Report(Title(c, "Task"), AssignedRows(c),
                "_rfn", "_td", "_tm", "_sid", "_snm", "_fm", "_fd"));
            On<LT_Task_BO, Result_BO>("Set_LT_Task_Own_Ins_Upd_Del", c => Save(c, "task_own", "_rfn", fill: (r, isNew) =>
            {
                Dated("_td")(r, isNew);
                if (c.Q("_op") == "4") r["_done"] = "1";   // approve: the own task is done
            }));
            On<LT_Report_BO, List<LT_Task_BO>>("Get_Lt_Task_Own_Info", c => Bo.ShapeAll<LT_Task_BO>(DoneOrPending(c, OwnTaskRows(c), OwnDone)));
            On<LT_Report_BO, Report_BO>("Get_Lt_Task_Own_Report", c => Report(Title(c, "Own task"), OwnTaskRows(c), "_rfn", "_td", "_id", "_snm", "_tm", "_fm"));

            // ---- notifications: sent to the officers in _xml ----
            On<LT_Notification_BO, Result_BO>("Set_Lt_Notification_Info", c =>
            {
                var row = (JsonObject)c.J.DeepClone();
                if (c.Q("_op") == "3")
                {
                    var rows = Store.T("notification");
                    var found = rows.FirstOrDefault(r => Eq(r.S("_dt"), c.Q("_dt")) && Eq(r.S("_uid"), c.Q("_uid")));
                    if (found == null) return Fail("Record not found.");
                    rows.Remove(found);
                    Store.Save();
                    return Ok("Deleted successfully.");
                }
                row["to"] = Array(XmlColumn(row.S("_xml"), "uc"));
                row["_dt"] = Now;
                row["_new"] = "1";
                if (string.IsNullOrEmpty(row.S("_sub"))) row["_sub"] = "Notification from " + FullName(User(row.S("_uid")));
                Store.T("notification").Add(row);
                Store.Save();
                return Ok("Notification sent successfully.");
            });
            On<LT_Notification_BO, List<LT_Notification_BO>>("Get_Lt_Notification_Info", c =>
            {
                string uid = c.Q("_uid");
                var rows = Where(c, Store.T("notification"), "_cc=_cc")
                    .Where(r => Bo.Blank(uid) || Strings(r, "to").Any(x => Eq(x, uid)))
                    .Reverse();
                return Bo.ShapeAll<LT_Notification_BO>(rows);
            });

            // ---- leave ----
            On<Leave_BO, Result_BO>("Set_LT_Leave_Info", SetLeave);
            On<Leave_BO, List<Leave_BO>>("Get_LT_Leave_Info", c => Bo.ShapeAll<Leave_BO>(LeaveRows(c)));
            On<LT_Report_BO, Report_BO>("Get_Lt_Leave_Report", c =>
            {
                var rows = Where(c, Store.T("leave").Select(LeaveView), "_cc=_cc", "_sub_user_id=_uid", "_from_date.._to_date=_fr_date",
                    "_dept_code=@_uid._dept", "_loc_code=@_uid._loc");
                return Report(Title(c, "Leave"), rows, "_ref", "_uid", "_name", "_entry_date", "_date_str", "_day", "_reason", "_status", "_app_by");
            });

            // ---- holidays and weekends ----
            // The app posts a holiday without its code: one holiday a company and date, posted again it is updated
            // (op 3 deleted). The list gives the posted name as _desc and the date's weekday as _name.
            On<LT_Holiday_BO, Result_BO>("Set_LT_Holiday_Info", c =>
            {
                if (Bo.Blank(c.Q("_code")))
                    c.J["_code"] = Store.T("holiday").FirstOrDefault(r => Eq(r.S("_c_code"), c.Q("_c_code")) && Day(r.S("_date")) == Day(c.Q("_date"))).S("_code");
                return Save(c, "holiday", "_code");
            });
            On<LT_Holiday_BO, List<LT_Holiday_BO>>("Get_LT_Holiday_Info", c =>
                Bo.ShapeAll<LT_Holiday_BO>(Where(c, Store.T("holiday"), "_c_code=_c_code", "_code=_code").OrderBy(r => Day(r.S("_date"))).Select(r =>
                {
                    var x = (JsonObject)r.DeepClone();
                    x["_desc"] = string.IsNullOrEmpty(r.S("_desc")) ? r.S("_name") : r.S("_desc");
                    x["_name"] = ParseDate(r.S("_date"))?.DayOfWeek.ToString() ?? "";
                    return x;
                })));
            On<LT_Report_BO, Report_BO>("Get_Lt_Holiday_Report", c =>
                Report(Title(c, "Holiday"), Where(c, Store.T("holiday"), "_cc=_c_code", "_from_date.._to_date=_date").OrderBy(r => Day(r.S("_date"))), "_code", "_date", "_name", "_desc"));
            On<LT_Weekend_BO, Result_BO>("Set_LT_Weekend_Info", c =>
            {
                var rows = Store.T("weekend");
                var row = rows.FirstOrDefault(r => Eq(r.S("_c_code"), c.Q("_c_code")));
                if (row == null) { row = new JsonObject { ["_c_code"] = c.Q("_c_code") }; rows.Add(row); }
                row["days"] = Array(XmlColumn(c.Q("_xml_str"), "Weekend"));
                row["_entry_by"] = c.Q("_entry_by");
                Store.Save();
                return Ok("Saved successfully.", c.Q("_c_code"));
            });
            // The seven days of the week, each marked with whether the company keeps it as a weekend.
            On<LT_Weekend_BO, List<LT_Weekend_BO>>("Get_LT_Weekend_Info", c =>
            {
                var row = Store.T("weekend").FirstOrDefault(r => Eq(r.S("_c_code"), c.Q("_c_code")));
                var days = row == null ? new List<string>() : Strings(row, "days");
                return Enum.GetNames(typeof(DayOfWeek)).Select(d => new LT_Weekend_BO
                {
                    _c_code = c.Q("_c_code"), _name = d, _isweekend = days.Any(x => Eq(x, d)),
                }).ToList();
            });

            // ---- support messages ----
            On<LT_Support_BO, Result_BO>("Set_LT_Support_Ins_Upd_Del", c => Save(c, "support", "_rfn", fill: (r, isNew) =>
            {
                if (isNew) r["_sd"] = Now;
            }));
            On<LT_Support_BO, List<LT_Support_BO>>("Get_Lt_Support_Info", c =>
                Bo.ShapeAll<LT_Support_BO>(Where(c, Store.T("support"), "_cc=_cc", "_uid=_uid", "_rfn=_rfn")));

            // ---- dashboards ----
            On<LT_Dashboard_Single_BO, List<LT_Dashboard_Single_BO>>("Get_Lt_Dashboard_Single_Info", c => new List<LT_Dashboard_Single_BO> { DashboardSingle(c) });
            On<LT_Dashboard_Single_BO, List<LT_Dashboard_All_BO>>("Get_Lt_Dashboard_All_Info", c => new List<LT_Dashboard_All_BO> { DashboardAll(c) });
            On<LT_Dashboard_Single_BO, List<LT_Dashboard_Detail_BO>>("Get_Lt_Dashboard_All_Detail", c => Bo.ShapeAll<LT_Dashboard_Detail_BO>(DashboardDetail(c)));
            On<LT_Report_BO, Report_BO>("Report_Get_Dashboard_All_Report", c =>
            {
                var q = new JsonObject
                {
                    ["_cc"] = c.Q("_cc"), ["_frd"] = c.Q("_from_date"), ["_tod"] = c.Q("_to_date"), ["_dept"] = c.Q("_dept_code"),
                    ["_loc"] = c.Q("_loc_code"), ["_suid"] = c.Q("_sub_user_id"),
                };
                return Report(Title(c, "Dashboard"), DashboardDetail(new Call { J = q, S = c.S, Base = c.Base }), "_id", "_nm", "_dg", "_dp", "_lo", "_mo", "_ad", "_tm");
            });
        }

        // ---------------------------------------------------------------- helpers

        /// <summary>A fill that sets the record's date to today when the app left it empty.</summary>
        private static Action<JsonObject, bool> Dated(string field) => (r, isNew) =>
        {
            if (string.IsNullOrWhiteSpace(r.S(field))) r[field] = Today;
        };

        /// <summary>Rows of a table posted with _uid, filtered as the LT search screens post: _cc, _ref, _suid (the
        /// officer), _frd.._tod on the date field, _dept/_loc of the officer.</summary>
        private IEnumerable<JsonObject> ByUser(Call c, string table, string dateField) =>
            Where(c, Store.T(table), "_cc=_cc", "_ref=_ref", "_suid=_uid", "_frd.._tod=" + dateField, "_dept=@_uid._dept", "_loc=@_uid._loc")
                .Select(r => WithUser(r, "_uid"));

        /// <summary>The same rows filtered as the report screens post an LT_Report_BO.</summary>
        private IEnumerable<JsonObject> ByUserReport(Call c, string table, string dateField) =>
            Where(c, Store.T(table), "_cc=_cc", "_ref_no=_ref", "_sub_user_id=_uid", "_from_date.._to_date=" + dateField,
                "_dept_code=@_uid._dept", "_loc_code=@_uid._loc").Select(r => WithUser(r, "_uid"));

        /// <summary>A copy of the row with its officer's names (_nm, _dg, _dp, _ln; _eby, which the lists show as "by").</summary>
        private JsonObject WithUser(JsonObject r, string userField)
        {
            var x = (JsonObject)r.DeepClone();
            AddUser(x, r.S(userField), name: "_nm", desig: "_dg", dept: "_dp", loc: "_ln");
            x["_eby"] = x.S("_nm");
            if (x.ContainsKey("_btpc") && string.IsNullOrEmpty(x.S("_btpn"))) x["_btpn"] = MasterName("6", x.S("_btpc"));
            return x;
        }

        private Result_BO AddTrack(Call c, string table, string message)
        {
            var row = (JsonObject)c.J.DeepClone();
            if (string.IsNullOrWhiteSpace(row.S("_loc_datetime"))) row["_loc_datetime"] = Now;
            row["_cc"] = User(row.S("_user_id")).S("_cc") ?? "";
            row["_entry_time"] = Now;
            Store.T(table).Add(row);
            Store.Save();
            return Ok(message);
        }

        /// <summary>The app posts its positions as XML rows in _full_address (GoogleMap_Utility.Get_Location_Object_For_WebService):
        /// each row is kept as one location record.</summary>
        private Result_BO AddTracks(Call c)
        {
            var rows = XmlRows(c.Q("_full_address")).Where(x => x.ContainsKey("la")).ToList();
            var posted = c.J;
            foreach (var x in rows)
            {
                c.J = (JsonObject)posted.DeepClone();
                foreach (var (tag, field) in new[] { ("la", "_latitude"), ("ln", "_longitude"), ("cn", "_country"), ("dv", "_division"),
                    ("ds", "_district"), ("th", "_thana"), ("ar", "_area"), ("sar", "_sub_area"), ("pc", "_postal_code"),
                    ("bl", "_battery_per"), ("sp", "_speed"), ("ld", "_loc_datetime"), ("rm", "_remark") })
                    c.J[field] = x.TryGetValue(tag, out var v) ? v : "";
                c.J["_full_address"] = c.J.S("_remark");
                AddTrack(c, "location_track", null);
            }
            c.J = posted;
            return rows.Count > 0 ? Ok("Location saved successfully.") : AddTrack(c, "location_track", "Location saved successfully.");
        }

        private static LT_User_Location_Basic_BO LocationBasic(JsonObject r) => new LT_User_Location_Basic_BO
        {
            _add = r.S("_full_address") ?? "", _bat = r.S("_battery_per") ?? "", _lat = r.S("_latitude") ?? "", _lng = r.S("_longitude") ?? "",
            _spd = r.S("_speed") ?? "", _time = r.S("_loc_datetime") ?? "", _dtype = r.S("_data_mode") ?? "",
        };

        /// <summary>Each officer's last kept location; one officer asked for by _eby is listed even without one.</summary>
        private List<LT_User_Location_Info_BO> CurrentLocations(Call c)
        {
            var result = new List<LT_User_Location_Info_BO>();
            string one = c.Q("_eby");
            var users = Where(c, Users(c.Q("_cc")), "_dept=_dept", "_loc=_loc", "_eby=_id").ToList();
            foreach (var u in users)
            {
                var last = Store.T("location_track").LastOrDefault(r => Eq(r.S("_user_id"), u.S("_id")));
                if (last == null && Bo.Blank(one)) continue;
                var basic = last == null ? new LT_User_Location_Basic_BO() : LocationBasic(last);
                var info = Bo.Shape<LT_User_Location_Info_BO>(Bo.ToNode(basic));
                info._user_id = u.S("_id");
                info._full_name = FullName(u);
                info._dept_name = DeptName(u.S("_dept"));
                info._loc_name = LocName(u.S("_loc"));
                info._desig_name = DesigName(u.S("_des"));
                result.Add(info);
            }
            return result;
        }

        /// <summary>One row per officer and day: the first attendance record is the in, the last (when more) the out.</summary>
        private List<JsonObject> AttendanceRows(Call c)
        {
            var rows = Where(c, Store.T("attendance"), "_cc=_cc", "_sub_user_id=_user_id", "_from_date.._to_date=_loc_datetime",
                "_dept_code=@_user_id._dept", "_loc_code=@_user_id._loc");
            var result = new List<JsonObject>();
            foreach (var g in rows.GroupBy(r => (r.S("_user_id") ?? "", Day(r.S("_loc_datetime")))))
            {
                var first = g.First();
                var last = g.Count() > 1 ? g.Last() : null;
                var x = new JsonObject
                {
                    ["_uid"] = g.Key.Item1, ["_dt"] = g.Key.Item2, ["_i"] = first.S("_loc_datetime") ?? "", ["_ia"] = first.S("_full_address") ?? "",
                    ["_in_rmk"] = first.S("_remark") ?? "", ["_o"] = last?.S("_loc_datetime") ?? "", ["_oa"] = last?.S("_full_address") ?? "",
                    ["_out_rmk"] = last?.S("_remark") ?? "",
                    ["_ref_in"] = first.S("_ref") ?? "", ["_ref_out"] = last?.S("_ref") ?? "",
                };
                var d = ParseDate(g.Key.Item2);
                x["_dnm"] = d?.DayOfWeek.ToString() ?? "";
                var ti = ParseDate(first.S("_loc_datetime"));
                var to = ParseDate(last?.S("_loc_datetime"));
                x["_dur"] = ti != null && to != null ? (to.Value - ti.Value).ToString(@"hh\:mm") : "";
                AddUser(x, g.Key.Item1, name: "_nm", desig: "_dg", dept: "_dp", loc: "_ln");
                result.Add(x);
            }
            return result;
        }

        private IEnumerable<JsonObject> GpsOffRows(Call c) =>
            Where(c, Store.T("gps_off"), "_cc=_cc", "_sub_user_id=_uid", "_from_date.._to_date=_st", "_dept_code=@_uid._dept", "_loc_code=@_uid._loc");

        /// <summary>A customer with the names the screens show: _onm officer, _lnm location, _ctype_nm type.</summary>
        private JsonObject CustomerView(JsonObject r)
        {
            var x = (JsonObject)r.DeepClone();
            x["_onm"] = FullName(User(r.S("_oid")));
            string lid = r.S("_lid");
            x["_lnm"] = Store.T("sales_location").FirstOrDefault(l => Eq(l.S("_Code"), lid)).S("_Name") ?? LocName(lid);
            x["_ctype_nm"] = Store.T("customer_type").FirstOrDefault(t => Eq(t.S("_Code"), r.S("_ctype"))).S("_Name") ?? "";
            x["_st_a"] = r.S("_st") ?? "";
            return x;
        }

        /// <summary>Customers by _cid, or by officer, location, status and type (the BO's own defaults of "1"
        /// for those are ignored when a customer id is asked for).</summary>
        private IEnumerable<JsonObject> CustomerRows(Call c)
        {
            var rows = Where(c, Store.T("customer"), "_cc=_cc");
            rows = Bo.Blank(c.Q("_cid"))
                ? Where(c, rows, "_oid=_oid", "_lid=_lid", "_st=_st", "_ctype=_ctype")
                : Where(c, rows, "_cid=_cid");
            return rows.Select(CustomerView);
        }

        /// <summary>A visit with its customer's and officer's names; _lat/_lng the customer's kept position, _vlat/_vlng the
        /// visit's own (the position Visit Entry posted as _lat/_lng).</summary>
        private JsonObject VisitView(JsonObject v)
        {
            var x = (JsonObject)v.DeepClone();
            var cust = Store.T("customer").FirstOrDefault(r => Eq(r.S("_cid"), v.S("_cid")));
            x["_vlat"] = v.S("_lat") ?? "";
            x["_vlng"] = v.S("_lng") ?? "";
            x["_lat"] = cust.S("_lat") ?? "";
            x["_lng"] = cust.S("_lng") ?? "";
            if (cust != null)
            {
                var cv = CustomerView(cust);
                foreach (var f in new[] { "_cnm", "_cad", "_cem", "_cmo", "_pnm", "_pdg", "_pem", "_pmo", "_lid", "_lnm", "_ctype", "_ctype_nm" })
                    if (string.IsNullOrEmpty(x.S(f)) || f == "_lnm" || f == "_ctype_nm") x[f] = cv.S(f) ?? "";
            }
            x["_onm"] = FullName(User(v.S("_uid")));
            x["_eby"] = x.S("_onm");
            x["_vtn"] = Store.T("master").FirstOrDefault(m => Eq(m.S("_Unique_ID"), "28") && Eq(m.S("_Code"), v.S("_vtc"))).S("_Name") ?? (v.S("_vtn") ?? "");
            return x;
        }

        private IEnumerable<JsonObject> VisitRows(Call c) =>
            Where(c, Store.T("visit"), "_cc=_cc", "_ref=_ref", "_suid=_uid", "_frd.._tod=_vdt", "_dept=@_uid._dept", "_loc=@_uid._loc")
                .Select(VisitView);

        private IEnumerable<JsonObject> TravelRows(Call c) =>
            Where(c, Store.T("travelling"), "_cc=_cc", "_ref_no=_uni_id", "_sub_user_id=_uid", "_from_date.._to_date=_dt",
                "_dept_code=@_uid._dept", "_loc_code=@_uid._loc").Select(r => WithUser(r, "_uid"));

        /// <summary>One row per officer and day of meter readings: start (_ref_s, _bst), end (_ref_e, _bend), distance.</summary>
        private List<JsonObject> VehicleDays(IEnumerable<JsonObject> readings)
        {
            var result = new List<JsonObject>();
            foreach (var g in readings.GroupBy(r => (r.S("_uid") ?? "", Day(r.S("_bdt")))))
            {
                JsonObject start = null, end = null;
                foreach (var r in g)
                {
                    if (r.S("_type") == "2" || (start != null && r.S("_type") != "1")) end = r;
                    else if (start == null) start = r;
                    else end = r;
                }
                var first = start ?? end;
                var x = (JsonObject)first.DeepClone();
                x["_bdt"] = g.Key.Item2;
                x["_ref_s"] = start?.S("_ref") ?? "";
                x["_bst"] = start?.S("_bst") ?? "";
                x["_st_dt"] = start?.S("_entry_time") ?? "";
                x["_ref_e"] = end?.S("_ref") ?? "";
                x["_bend"] = end?.S("_bst") ?? "";
                x["_end_dt"] = end?.S("_entry_time") ?? "";
                x["_dist"] = start != null && end != null ? Bo.Num(end.D("_bst") - start.D("_bst")) : "";
                x.Remove("_img_byte");
                result.Add(x);
            }
            return result;
        }

        private JsonObject Feedback(string rfn, string sid) =>
            Store.T("task_feedback").FirstOrDefault(f => Eq(f.S("_rfn"), rfn) && Eq(f.S("_sid"), sid));

        /// <summary>
        /// Assigned tasks as LT_Task_BO rows. With _ref_no: one row per officer the task went to (with the
        /// officer's names and feedback). Else the tasks within the dates that went to the officer
        /// (_sub_user_id, else _user_id) or that the officer gave.
        /// </summary>
        private List<JsonObject> AssignedRows(Call c)
        {
            var result = new List<JsonObject>();
            JsonObject Row(JsonObject t, string sid)
            {
                var x = (JsonObject)t.DeepClone();
                x["_sid"] = sid;
                x["_ha"] = true;
                var fb = sid == "" ? null : Feedback(t.S("_rfn"), sid);
                x["_fm"] = fb.S("_fm") ?? "";
                x["_fd"] = fb.S("_fd") ?? "";
                if (sid != "") AddUser(x, sid, name: "_snm", desig: "_sdg", dept: "_sde", loc: "_slo");
                else { x["_snm"] = FullName(User(t.S("_id"))); x["_sdg"] = ""; x["_sde"] = ""; x["_slo"] = ""; }
                // As the lists show them: _tb who gave the task; _xml the officer's status, or for the
                // giver's own row the number of officers it went to.
                x["_tb"] = FullName(User(t.S("_id")));
                x["_xml"] = sid == "" ? Strings(t, "assigned").Count.ToString() : (fb == null ? "Pending" : "Done");
                return x;
            }
            var tasks = Where(c, Store.T("task"), "_cc=_cc");
            if (!Bo.Blank(c.Q("_ref_no")))
            {
                foreach (var t in tasks.Where(t => Eq(t.S("_rfn"), c.Q("_ref_no"))))
                    foreach (var sid in Strings(t, "assigned")) result.Add(Row(t, sid));
                return result;
            }
            string uid = Bo.Blank(c.Q("_sub_user_id")) ? c.Q("_user_id") : c.Q("_sub_user_id");
            foreach (var t in Where(c, tasks, "_from_date.._to_date=_td", "_dept_code=@_id._dept", "_loc_code=@_id._loc"))
            {
                var to = Strings(t, "assigned");
                if (Bo.Blank(uid)) result.AddRange(to.Select(s => Row(t, s)));
                else if (to.Any(s => Eq(s, uid))) result.Add(Row(t, uid));
                else if (Eq(t.S("_id"), uid)) result.Add(Row(t, ""));
            }
            return result;
        }

        private IEnumerable<JsonObject> OwnTaskRows(Call c) =>
            Where(c, Store.T("task_own"), "_cc=_cc", "_ref_no=_rfn", "_sub_user_id=_id", "_from_date.._to_date=_td", "_dept_code=@_id._dept", "_loc_code=@_id._loc")
                .Select(t =>
                {
                    var x = (JsonObject)t.DeepClone();
                    AddUser(x, t.S("_id"), name: "_snm", desig: "_sdg", dept: "_sde", loc: "_slo");
                    x["_sid"] = t.S("_id");
                    x["_tb"] = FullName(User(t.S("_id")));
                    x["_xml"] = OwnDone(t) ? "1" : "0";   // as the own-task lists read it: 1 done, 0 pending
                    return x;
                });

        /// <summary>An own task is done when approved or with feedback (its lists and the dashboards' counters).</summary>
        private static bool OwnDone(JsonObject t) => t.S("_done") == "1" || !string.IsNullOrEmpty(t.S("_fm"));

        /// <summary>The task dashboards' _option: 6 only the done tasks, 7 only the pending ones (the single dashboard's
        /// _op2 task_done / task_pending says the same; the all-officers detail sends task_done for both).</summary>
        private static IEnumerable<JsonObject> DoneOrPending(Call c, IEnumerable<JsonObject> rows, Func<JsonObject, bool> done) =>
            c.Q("_option") == "6" ? rows.Where(done) : c.Q("_option") == "7" ? rows.Where(r => !done(r)) : rows;

        // ---------------------------------------------------------------- leave

        /// <summary>Leave: op 1/2 keeps the application (dates from _xml_str), 3 deletes, 4 approves, 5 cancels.</summary>
        private Result_BO SetLeave(Call c)
        {
            string op = c.Q("_op");
            if (op == "4" || op == "5")
            {
                var row = Store.T("leave").FirstOrDefault(r => Eq(r.S("_ref"), c.Q("_ref")));
                if (row == null) return Fail("Leave application not found.");
                row["_status"] = op == "4" ? "Approved" : "Cancelled";
                row["_app_by"] = FullName(User(c.Q("_uid")));
                Store.Save();
                return Ok(op == "4" ? "Leave approved successfully." : "Leave cancelled successfully.", row.S("_ref"));
            }
            return Save(c, "leave", "_ref", fill: (r, isNew) =>
            {
                var dates = XmlColumn(c.Q("_xml_str"), "Applied_Date").Select(Day).Distinct().OrderBy(d => d).ToList();
                if (dates.Count > 0 || isNew)
                {
                    r["dates"] = Array(dates);
                    r["_fr_date"] = dates.FirstOrDefault() ?? "";
                    r["_to_date"] = dates.LastOrDefault() ?? "";
                    r["_date_str"] = string.Join(", ", dates);
                    r["_day"] = dates.Count.ToString();
                }
                r.Remove("_xml_str");
                if (isNew) { r["_entry_date"] = Today; r["_status"] = "Pending"; }
            });
        }

        private JsonObject LeaveView(JsonObject r)
        {
            var x = (JsonObject)r.DeepClone();
            AddUser(x, r.S("_uid"), name: "_name", desig: "_dsg", dept: "_dpt", loc: "_loc", mobile: "_mob");
            return x;
        }

        /// <summary>Op 1: the dates of one application (_ref), _day the weekday. Op 3: the pending applications.
        /// Else the applications of the officer (_suid) within the dates, _day the number of days.</summary>
        private IEnumerable<JsonObject> LeaveRows(Call c)
        {
            var rows = Where(c, Store.T("leave"), "_cc=_cc").Select(LeaveView);
            string op = c.Q("_op");
            if (op == "1")
            {
                var result = new List<JsonObject>();
                foreach (var r in Where(c, rows, "_ref=_ref"))
                    foreach (var d in Strings(r, "dates"))
                    {
                        var x = (JsonObject)r.DeepClone();
                        x["_date"] = d;
                        x["_day"] = ParseDate(d)?.DayOfWeek.ToString() ?? "";
                        result.Add(x);
                    }
                return result;
            }
            if (op == "3") return rows.Where(r => Eq(r.S("_status"), "Pending"));
            return Where(c, rows, "_ref=_ref", "_suid=_uid", "_fr_date.._to_date=_fr_date", "_dpt=@_uid._dept", "_loc=@_uid._loc");
        }

        // ---------------------------------------------------------------- dashboards

        private static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            double r = 6371, dLat = (lat2 - lat1) * Math.PI / 180, dLng = (lng2 - lng1) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return r * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static bool OnDay(JsonObject r, string field, string day) => Day(r.S(field)) == day;

        private string DashDay(Call c) => ParseDate(c.Q("_frd"))?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? Today;

        private LT_Dashboard_Single_BO DashboardSingle(Call c)
        {
            string uid = Bo.Blank(c.Q("_suid")) ? c.Q("_uid") : c.Q("_suid");
            string day = DashDay(c);
            var locs = Store.T("location_track").Where(r => Eq(r.S("_user_id"), uid) && OnDay(r, "_loc_datetime", day)).ToList();
            var att = Store.T("attendance").Where(r => Eq(r.S("_user_id"), uid) && OnDay(r, "_loc_datetime", day)).ToList();
            var visits = Store.T("visit").Where(r => Eq(r.S("_uid"), uid) && OnDay(r, "_vdt", day)).ToList();
            var bills = Store.T("bill").Where(r => Eq(r.S("_uid"), uid) && OnDay(r, "_bdt", day)).ToList();
            var travel = Store.T("travelling").Where(r => Eq(r.S("_uid"), uid) && OnDay(r, "_dt", day)).ToList();
            var own = Store.T("task_own").Where(r => Eq(r.S("_id"), uid) && OnDay(r, "_td", day)).ToList();
            var assigned = Store.T("task").Where(t => OnDay(t, "_td", day) && Strings(t, "assigned").Any(s => Eq(s, uid))).ToList();
            var last = locs.LastOrDefault();
            var attIn = att.FirstOrDefault();
            var attOut = att.Count > 1 ? att.Last() : null;
            return new LT_Dashboard_Single_BO
            {
                _cc = c.Q("_cc"), _uid = c.Q("_uid"), _suid = uid, _frd = day, _tod = day,
                _title = FullName(User(uid)),
                _last_add = last.S("_full_address") ?? "", _last_time = last.S("_loc_datetime") ?? "",
                _lat_loc = last.S("_latitude") ?? "", _lng_loc = last.S("_longitude") ?? "",
                _gps_off = Store.T("gps_off").Count(r => Eq(r.S("_uid"), uid) && OnDay(r, "_st", day)).ToString(),
                _total_loc = locs.Count.ToString(),
                _att_in_time = attIn.S("_loc_datetime") ?? "", _att_in_add = attIn.S("_full_address") ?? "",
                _lat_in = attIn.S("_latitude") ?? "", _lng_in = attIn.S("_longitude") ?? "",
                _att_out_time = attOut.S("_loc_datetime") ?? "", _att_out_add = attOut.S("_full_address") ?? "",
                _lat_out = attOut.S("_latitude") ?? "", _lng_out = attOut.S("_longitude") ?? "",
                _no_of_visit = visits.Count.ToString(),
                _coll_amt = Bo.Num(visits.Sum(v => v.D("_amt"))),
                _no_of_bill = bills.Count.ToString(), _bill_amt = Bo.Num(bills.Sum(b => b.D("_bamt"))),
                _no_of_tra = travel.Count.ToString(), _tra_amt = Bo.Num(travel.Sum(t => t.D("_amt"))),
                _tour = Store.T("tour").Count(r => Eq(r.S("_uid"), uid) && OnDay(r, "_tdt", day)).ToString(),
                _mytask_done = own.Count(OwnDone).ToString(),
                _mytask_pending = own.Count(t => !OwnDone(t)).ToString(),
                _asstask_done = assigned.Count(t => Feedback(t.S("_rfn"), uid) != null).ToString(),
                _asstask_pending = assigned.Count(t => Feedback(t.S("_rfn"), uid) == null).ToString(),
            };
        }

        private List<JsonObject> DashUsers(Call c) =>
            Where(c, Users(c.Q("_cc")), "_dept=_dept", "_loc=_loc", "_suid=_id").Where(u => !Eq(u.S("_st"), "I")).ToList();

        private LT_Dashboard_All_BO DashboardAll(Call c)
        {
            string day = DashDay(c);
            var users = DashUsers(c);
            var ids = new HashSet<string>(users.Select(u => u.S("_id")), StringComparer.OrdinalIgnoreCase);
            bool Mine(JsonObject r, string f) => ids.Contains(r.S(f) ?? "");
            var withLoc = new HashSet<string>(Store.T("location_track").Where(r => Mine(r, "_user_id") && OnDay(r, "_loc_datetime", day)).Select(r => r.S("_user_id")));
            var att = Store.T("attendance").Where(r => Mine(r, "_user_id") && OnDay(r, "_loc_datetime", day)).GroupBy(r => r.S("_user_id")).ToList();
            var visits = Store.T("visit").Where(r => Mine(r, "_uid") && OnDay(r, "_vdt", day)).ToList();
            var bills = Store.T("bill").Where(r => Mine(r, "_uid") && OnDay(r, "_bdt", day)).ToList();
            var travel = Store.T("travelling").Where(r => Mine(r, "_uid") && OnDay(r, "_dt", day)).ToList();
            var tours = Store.T("tour").Where(r => Mine(r, "_uid") && OnDay(r, "_tdt", day)).ToList();
            var own = Store.T("task_own").Where(r => Mine(r, "_id") && OnDay(r, "_td", day)).ToList();
            var assigned = Store.T("task").Where(t => OnDay(t, "_td", day))
                .SelectMany(t => Strings(t, "assigned").Where(ids.Contains).Select(s => Feedback(t.S("_rfn"), s) != null)).ToList();
            int inDone = att.Count, outDone = att.Count(g => g.Count() > 1);
            int delayOver = att.Count(g =>
            {
                var u = User(g.Key);
                var start = Store.T("department").FirstOrDefault(d => Eq(d.S("_uni_id"), u.S("_dept"))).S("_from");
                var inTime = ParseDate(g.First().S("_loc_datetime"));
                return TimeSpan.TryParse(start ?? "", CultureInfo.InvariantCulture, out var st) && inTime != null && inTime.Value.TimeOfDay > st;
            });
            int visitEmp = visits.Select(v => v.S("_uid")).Distinct().Count();
            int tourEmp = tours.Select(v => v.S("_uid")).Distinct().Count();
            var coll = visits.Where(v => v.D("_amt") != 0).ToList();
            return new LT_Dashboard_All_BO
            {
                _cc = c.Q("_cc"), _frd = day, _tod = day, _dept = c.Q("_dept"), _loc = c.Q("_loc"),
                _active = users.Count.ToString(),
                _not_found_today = users.Count(u => !withLoc.Contains(u.S("_id"))).ToString(),
                _in_done = inDone.ToString(), _in_pending = (users.Count - inDone).ToString(),
                _out_done = outDone.ToString(), _out_pending = (users.Count - outDone).ToString(),
                _delay_below = (inDone - delayOver).ToString(), _delay_over = delayOver.ToString(),
                _visit_done_emp = visitEmp.ToString(), _visit_not_done_emp = (users.Count - visitEmp).ToString(),
                _visit_number = visits.Count.ToString(),
                _coll_num = coll.Count.ToString(), _coll_amt = Bo.Num(coll.Sum(v => v.D("_amt"))),
                _no_of_bill = bills.Count.ToString(), _bill_amt = Bo.Num(bills.Sum(b => b.D("_bamt"))),
                _no_of_tra = travel.Count.ToString(), _tra_amt = Bo.Num(travel.Sum(t => t.D("_amt"))),
                _tour = tourEmp.ToString(), _not_tour = (users.Count - tourEmp).ToString(),
                _mytask_done = own.Count(OwnDone).ToString(),
                _mytask_pending = own.Count(t => !OwnDone(t)).ToString(),
                _asstask_done = assigned.Count(x => x).ToString(),
                _asstask_pending = assigned.Count(x => !x).ToString(),
            };
        }

        /// <summary>The officers of the dashboard with their last place and time of the day; with _op1 (a
        /// MyEnum.Dashboard name) only those the card counts.</summary>
        private List<JsonObject> DashboardDetail(Call c)
        {
            string day = DashDay(c);
            return DashUsers(c).Where(u => InDashItem(c.Q("_op1"), u, day)).Select(u =>
            {
                var last = Store.T("location_track").LastOrDefault(r => Eq(r.S("_user_id"), u.S("_id")) && OnDay(r, "_loc_datetime", day));
                var x = new JsonObject
                {
                    ["_id"] = u.S("_id"), ["_nm"] = FullName(u), ["_dp"] = DeptName(u.S("_dept")), ["_dg"] = DesigName(u.S("_des")),
                    ["_lo"] = LocName(u.S("_loc")), ["_mo"] = u.S("_mob") ?? "", ["_ad"] = last.S("_full_address") ?? "",
                    ["_tm"] = last.S("_loc_datetime") ?? "", ["_ha"] = false,
                };
                return x;
            }).ToList();
        }

        /// <summary>Whether the officer is one that the tracking dashboard's card (item) counts on the day.</summary>
        private bool InDashItem(string item, JsonObject u, string day)
        {
            string id = u.S("_id");
            bool Has(string table, string userField, string dateField) =>
                Store.T(table).Any(r => Eq(r.S(userField), id) && OnDay(r, dateField, day));
            var att = Store.T("attendance").Where(r => Eq(r.S("_user_id"), id) && OnDay(r, "_loc_datetime", day)).ToList();
            bool late = false;
            if (att.Count > 0)
            {
                var start = Store.T("department").FirstOrDefault(d => Eq(d.S("_uni_id"), u.S("_dept"))).S("_from");
                var inTime = ParseDate(att[0].S("_loc_datetime"));
                late = TimeSpan.TryParse(start ?? "", CultureInfo.InvariantCulture, out var st) && inTime != null && inTime.Value.TimeOfDay > st;
            }
            switch (item ?? "")
            {
                case "in_done": return att.Count > 0;
                case "in_pending": return att.Count == 0;
                case "out_done": return att.Count > 1;
                case "out_pending": return att.Count < 2;
                case "delay_less": return att.Count > 0 && !late;
                case "delay_over": return late;
                case "not_found_today": return !Has("location_track", "_user_id", "_loc_datetime");
                case "tour": return Has("tour", "_uid", "_tdt");
                case "not_tour": return !Has("tour", "_uid", "_tdt");
                case "visit_done": return Has("visit", "_uid", "_vdt");
                case "visit_not_done": return !Has("visit", "_uid", "_vdt");
                default: return true;
            }
        }
    }
}
