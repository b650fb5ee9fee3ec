// PCL.svc stand-in, setup methods: company registration and sign-in, users, departments, locations,
// designations, permissions, company settings, theme, the master lists (Master_BO by type code as
// TempDatabase_Update reads them) and the service's own addresses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using BO;

namespace ErpServer
{
    internal sealed partial class Api
    {
        private void RegisterSetup()
        {
            // ---- company registration (LT_Company_Setup_Activity) ----
            On<LT_Company_BO, Result_BO>("Set_LT_Company_Assign_Ins_Upd_Del", SetCompany);
            On<LT_Company_BO, LT_Company_BO>("Get_LT_Company_Select", c =>
                Bo.Shape<LT_Company_BO>(Store.T("company").FirstOrDefault(r => Eq(r.S("_c_code"), c.Q("_c_code")))));
            // Option 5: companies whose licence a super admin extended; 6: those never extended (on trial); 7: all.
            On<LT_Company_BO, List<LT_Company_BO>>("Get_LT_Company_Info_Select", c =>
                Bo.ShapeAll<LT_Company_BO>(Where(c, Store.T("company"), "_c_code=_c_code").Where(r =>
                    c.Q("_option") == "5" ? r.S("_extended") == "1" : c.Q("_option") == "6" ? r.S("_extended") != "1" : true)));
            // Kept as posted (by a super admin's screen); the stand-in itself grants nothing.
            On<LT_Company_BO, Result_BO>("Set_Company_Extension", c =>
            {
                var row = Store.T("company").FirstOrDefault(r => Eq(r.S("_c_code"), c.Q("_c_code")));
                if (row == null) return Fail("Company not found.");
                foreach (var f in new[] { "_expiry_date", "_no_of_officer", "_module_id" })
                    if (c.Q(f) != null) row[f] = c.Q(f);
                row["_extended"] = "1";
                Store.Save();
                return Ok("Updated successfully.", row.S("_c_code"));
            });

            // ---- sign-in ----
            On<LT_User_Access_BO, LT_User_Access_BO>("Get_LT_Valid_User_Login", c => Login(c));
            On<LT_User_Access_BO, LT_User_Access_BO>("Get_LT_Valid_User", c => Login(c));
            On<LT_User_Access_BO, LT_User_Access_BO>("Get_LT_Valid_User_Backend", c => Login(c));
            On<Common_BO, User_Access_BO>("Get_Valid_User", c =>
            {
                var u = FindLogin(c.Q("_User_Id"), c.Q("_Password"));
                return new User_Access_BO
                {
                    _IsValid_User = u != null,
                    _User_Id = u?.S("_id") ?? "",
                    _User_Name = u != null ? FullName(u) : "",
                };
            });
            // Menu access rows: served as kept in table "user_access" (no method of the app sets them).
            On<Common_BO, List<User_Access_BO>>("Get_User_Access_Information", c =>
                Bo.ShapeAll<User_Access_BO>(Where(c, Store.T("user_access"), "_c_code=_c_code", "_User_Id=_User_Id")));
            On<LT_User_Access_BO, Result_BO>("Set_User_Password", c =>
            {
                var u = Store.T("user").FirstOrDefault(x => Eq(x.S("_id"), c.Q("_uid")) || Eq(x.S("_nm"), c.Q("_uid")));
                if (u == null) return Fail("User not found.");
                if (string.IsNullOrWhiteSpace(c.Q("_pwd"))) return Fail("Please enter password.");
                u["_pwd"] = c.Q("_pwd");
                Store.Save();
                return Ok("Password changed successfully.", u.S("_id"));
            });

            // ---- the service's own addresses ----
            On<DB_Access_BO, List<WebService_BO>>("Get_WebService_Information", c =>
                new List<WebService_BO> { new WebService_BO { _URL_Name = c.Base } });
            // Images are asked for at this same machine (this service does not serve them: 404).
            On<FTP_Server_BO, List<FTP_Server_BO>>("Get_Lt_FTP_Server_Info", c =>
                new List<FTP_Server_BO> { new FTP_Server_BO { _id = "1", _name = c.Base.Replace("/PCL.svc/", "/Images/"), _option = c.Q("_option") } });

            // ---- lookups that no method of the app sets: served as kept (tables seeded into the data file) ----
            On<DB_Access_BO, List<Master_BO>>("LT_Get_Country_List", c => Bo.ShapeAll<Master_BO>(Store.T("country")));
            On<DB_Access_BO, List<Master_BO>>("Get_LT_Bill_Type_Select", c => MasterRows(c.Q("_c_code"), "6"));
            On<DB_Access_BO, List<Master_BO>>("LT_Get_Report_Information", c => MasterRows(c.Q("_c_code"), "4"));
            On<Master_BO, List<Master_BO>>("Get_Collection_Mode", c => MasterRows(c.Q("_c_code"), "23"));
            On<Master_BO, List<Master_BO>>("Get_Product_Unit", c => MasterRows(c.Q("_c_code"), "22"));
            On<Master_BO, List<App_Tutorial_BO>>("Get_App_Tutorial", c => Bo.ShapeAll<App_Tutorial_BO>(Store.T("tutorial")));
            On<DB_Access_BO, Result_BO>("Get_LT_Mst_Apps_Link", c =>
            {
                var row = Store.T("apps_link").FirstOrDefault();
                return row == null ? Fail("No link found.") : Ok(row.S("_Message") ?? "", row.S("_Ref_No"));
            });
            // Packages on sale: served as kept in table "package"; a purchase is kept as posted and changes nothing.
            On<Billing_BO, List<Billing_BO>>("Get_Lt_Purchase_Info", c => Bo.ShapeAll<Billing_BO>(Store.T("package")));
            On<Billing_BO, Result_BO>("Set_LT_Purchase_Update", c =>
            {
                var row = (JsonObject)c.J.DeepClone();
                row["_entry_date"] = Now;
                Store.T("purchase").Add(row);
                Store.Save();
                return Ok("Saved successfully.");
            });

            // ---- master lists ----
            On<Master_BO, List<Master_BO>>("Get_Master_All", c => Masters(c.Q("_c_code")));
            On<Master_BO, List<Master_BO>>("Get_Master_All_New", c => Masters(c.Q("_c_code")));
            On<LT_User_Access_BO, List<Master_BO>>("Get_LT_Department_Information", c => Masters(c.Q("_cc"), "1"));
            On<LT_User_Location_BO, List<Master_BO>>("Get_LT_Location_Information", c =>
            {
                string dept = c.Q("_dept_uni_code");
                return Masters(c.Q("_c_code"), "2").Where(m => Bo.Blank(dept) || Eq(m._Parent_Code, dept)).ToList();
            });
            On<LT_Designation_BO, List<Master_BO>>("Get_LT_Designation_Information", c => Masters(c.Q("_c_code"), "3"));
            On<LT_User_Location_BO, List<Master_BO>>("Get_LT_User_Info_BasedOnAccess", c =>
            {
                var users = Where(c, Users(c.Q("_c_code")), "_dept_uni_code=_dept", "_uni_id=_loc");
                if (c.Q("_op") == "4") users = users.Where(u => !Eq(u.S("_st"), "I"));
                return users.Select(UserMaster).ToList();
            });

            // ---- company settings (option 1 customer view, 3 attendance image, 4 customer image,
            //      5 meter image, 6 visit distance, 7 visit image) ----
            On<Company_Setup_BO, Result_BO>("Set_Company_Setup", c =>
                Save(c, "company_setup", "_c_code", "_none", null, null, "_option"));
            On<Company_Setup_BO, Company_Setup_BO>("Get_Company_Setup", c =>
            {
                var row = Store.T("company_setup").FirstOrDefault(r => Eq(r.S("_c_code"), c.Q("_c_code")) && Eq(r.S("_option"), c.Q("_option")));
                var bo = new Company_Setup_BO { _c_code = c.Q("_c_code") ?? "", _option = c.Q("_option") ?? "", _user_id = c.Q("_user_id") ?? "" };
                string v = row.S("_value");
                // A yes/no setting reads back as the bit the service keeps: "True"/"False"; the visit distance (6) as posted.
                bo._value = c.Q("_option") == "6" ? (v ?? "") : v == "1" ? "True" : v == "0" ? "False" : (v ?? "");
                return bo;
            });

            // ---- theme ----
            On<Theme_BO, Result_BO>("Set_Theme_Information", c => Save(c, "theme", "_c_code", "_none"));
            On<Theme_BO, List<Theme_BO>>("Get_Theme_Information", c =>
                Bo.ShapeAll<Theme_BO>(Store.T("theme").Where(r => Eq(r.S("_c_code"), c.Q("_c_code")))));

            // ---- departments, designations, locations, customer types ----
            On<LT_Department_BO, Result_BO>("Set_Lt_Department_Ins_Upd_Del", c => Save(c, "department", "_uni_id"));
            On<LT_Department_BO, List<LT_Department_BO>>("Get_Lt_Department_Info", c =>
                Bo.ShapeAll<LT_Department_BO>(Where(c, Store.T("department"), "_c_code=_c_code", "_uni_id=_uni_id")));
            On<LT_Designation_BO, Result_BO>("Set_Lt_Designation_Ins_Upd_Del", c => Save(c, "designation", "_uni_id"));
            On<LT_Designation_BO, List<LT_Designation_BO>>("Get_Lt_Designation_Info", c =>
                Bo.ShapeAll<LT_Designation_BO>(Where(c, Store.T("designation"), "_c_code=_c_code", "_uni_id=_uni_id")));
            On<LT_User_Location_BO, Result_BO>("Set_Lt_Location_Ins_Upd_Del", c =>
                Save(c, "location", "_uni_id", fill: (r, isNew) => r["_dept_name"] = DeptName(r.S("_dept_uni_code"))));
            On<LT_User_Location_BO, List<LT_User_Location_BO>>("Get_Lt_Location_Info", c =>
                Bo.ShapeAll<LT_User_Location_BO>(Where(c, Store.T("location"), "_c_code=_c_code", "_uni_id=_uni_id", "_dept_uni_code=_dept_uni_code")
                    .Select(r => { var x = (JsonObject)r.DeepClone(); x["_dept_name"] = DeptName(r.S("_dept_uni_code")); return x; })));
            On<Master_BO, Result_BO>("Set_Lt_Customer_Type_Info", c => Save(c, "customer_type", "_Code"));
            On<Master_BO, List<Master_BO>>("Get_Lt_Customer_Type_Info", c => Bo.ShapeAll<Master_BO>(Where(c, Store.T("customer_type"), "_c_code=_c_code")));

            // ---- users (officers) ----
            // Op 6 (the officer setup's delete) removes the officer; op 5 (the officer's own profile) and op 7
            // (clear the home GPS) change only their own fields.
            On<LT_User_BO, Result_BO>("Set_Lt_User_Ins_Upd_Del", c => c.Q("_op") == "6" || c.Q("_op") == "5" || c.Q("_op") == "7"
                ? SetUserPart(c)
                : Save(c, "user", "_id", check: (r, isNew) =>
            {
                string name = r.S("_nm");
                if (isNew && string.IsNullOrWhiteSpace(name)) return "Username cannot be blank.";
                if (!string.IsNullOrWhiteSpace(name) && Store.T("user").Any(u => Eq(u.S("_nm"), name) && !Eq(u.S("_id"), r.S("_id"))))
                    return "User name already exists. Please try another.";
                return null;
            }, fill: (r, isNew) => { if (isNew && string.IsNullOrEmpty(r.S("_st"))) r["_st"] = "A"; }));
            On<LT_User_BO, Result_BO>("Get_Lt_User_Name_Check", c =>
                Store.T("user").Any(u => Eq(u.S("_nm"), c.Q("_nm")) && !Eq(u.S("_id"), c.Q("_id")))
                    ? Fail("User name already exists. Please try another.")
                    : Ok("User name is available."));
            On<LT_User_BO, List<LT_User_BO>>("Get_Lt_User_Info", c =>
            {
                var rows = Where(c, Users(c.Q("_cc")), "_dept=_dept", "_loc=_loc");
                if (c.Q("_op") == "2") rows = Where(c, rows, "_id=_id");
                return rows.Select(UserView).Select(Bo.Shape<LT_User_BO>).ToList();
            });
            On<LT_User_BO, List<LT_User_Basic_BO>>("Get_Lt_User_Basic_Info", c =>
                Where(c, Users(c.Q("_cc")), "_dept=_dept", "_loc=_loc").Select(UserView).Select(UserBasic).ToList());
            On<LT_User_Location_BO, List<LT_User_Basic_BO>>("Get_LT_User_Info_List_BasedOnAccess", c =>
            {
                var rows = Where(c, Users(c.Q("_c_code")), "_dept_uni_code=_dept", "_uni_id=_loc");
                if (c.Q("_op") == "4") rows = rows.Where(u => !Eq(u.S("_st"), "I"));
                return rows.Select(UserView).Select(UserBasic).ToList();
            });
            // Option 1 (LT_User_Report_Activity's permission report): each officer with the departments, locations and officers granted.
            On<LT_Report_BO, Report_BO>("Report_Get_User_Access_Report", c =>
                c.Q("_option") == "1"
                ? Report(Title(c, "User permission"), Where(c, Users(c.Q("_cc")), "_dept_code=_dept", "_loc_code=_loc", "_sub_user_id=_id").Select(u =>
                {
                    var x = UserView(u);
                    x["departments"] = string.Join(", ", Permission("dept", u.S("_id")).Select(DeptName));
                    x["locations"] = string.Join(", ", Permission("loc", u.S("_id")).Select(LocName));
                    x["officers"] = string.Join(", ", Permission("user", u.S("_id")).Select(id => FullName(User(id))));
                    return x;
                }), "_id", "_nm", "_fn", "departments", "locations", "officers")
                : Report(Title(c, "User information"), Where(c, Users(c.Q("_cc")), "_dept_code=_dept", "_loc_code=_loc", "_sub_user_id=_id").Select(UserView),
                    "_id", "_nm", "_fn", "_dtn", "_dgn", "_ln", "_mob", "_em", "_st"));

            // ---- permissions: which departments, locations and officers a user may see; who is an admin;
            //      who may invoice, deliver, collect ----
            On<LT_User_Location_BO, Result_BO>("Set_Lt_User_Department_Permission", c =>
                SetPermission(c, "dept", c.Q("_user_id"), XmlColumn(c.Q("_xml_str"), "_c"), null));
            On<LT_User_Location_BO, Result_BO>("Set_Lt_UserLocation_Permission", c =>
            {
                string dept = c.Q("_dept_uni_code");
                var scope = Bo.Blank(dept) ? null : new HashSet<string>(Store.T("location").Where(l => Eq(l.S("_dept_uni_code"), dept)).Select(l => l.S("_uni_id")));
                return SetPermission(c, "loc", c.Q("_user_id"), XmlColumn(c.Q("_xml_str"), "lc"), scope);
            });
            On<LT_User_Location_BO, Result_BO>("Set_Lt_User_UserWise_Permission", c =>
            {
                string subject = c.Q("_user_id"), code = c.Q("_code");
                string kind = Eq(subject, c.Q("_c_code")) ? "admin" : "user";
                HashSet<string> scope = null;
                // The officers of the department (op 1) or location (op 2) whose permission was shown.
                if (!Bo.Blank(code))
                    scope = new HashSet<string>(Users(c.Q("_c_code")).Where(u => Eq(u.S(c.Q("_op") == "2" ? "_loc" : "_dept"), code)).Select(u => u.S("_id")));
                return SetPermission(c, kind, subject, XmlColumn(c.Q("_xml_str"), "uc"), scope);
            });
            On<LT_User_Location_BO, List<LT_User_Location_BO>>("Get_Lt_Department_Permission", c =>
            {
                var granted = Permission("dept", c.Q("_user_id"));
                return Store.T("department").Where(d => Eq(d.S("_c_code"), c.Q("_c_code"))).Select(d => new LT_User_Location_BO
                {
                    _c_code = d.S("_c_code"), _dept_uni_code = d.S("_uni_id"), _dept_name = d.S("_name"), _uni_id = d.S("_uni_id"),
                    _code = d.S("_uni_id"), _name = d.S("_name"), _status = d.S("_status"), _user_id = c.Q("_user_id"),
                    _has_access = granted.Contains(d.S("_uni_id")),
                }).ToList();
            });
            On<LT_User_Location_BO, List<LT_User_Location_BO>>("Get_Lt_UserLocation_Permission", c =>
            {
                var granted = Permission("loc", c.Q("_user_id"));
                return Where(c, Store.T("location").Where(l => Eq(l.S("_c_code"), c.Q("_c_code"))), "_dept_uni_code=_dept_uni_code")
                    .Select(l => new LT_User_Location_BO
                    {
                        _c_code = l.S("_c_code"), _dept_uni_code = l.S("_dept_uni_code"), _dept_name = DeptName(l.S("_dept_uni_code")),
                        _uni_id = l.S("_uni_id"), _code = l.S("_uni_id"), _name = l.S("_name"), _status = l.S("_status"),
                        _user_id = c.Q("_user_id"), _has_access = granted.Contains(l.S("_uni_id")),
                    }).ToList();
            });
            On<LT_User_BO, List<LT_User_Basic_BO>>("Get_Lt_UserPermission_Info", c =>
            {
                string subject = c.Q("_id");
                string kind = Eq(subject, c.Q("_cc")) ? "admin" : "user";
                var granted = Permission(kind, subject);
                var rows = Users(c.Q("_cc"));
                if (c.Q("_op") == "1" && !Bo.Blank(c.Q("_dept"))) rows = rows.Where(u => Eq(u.S("_dept"), c.Q("_dept")));
                else if (c.Q("_op") == "2" && !Bo.Blank(c.Q("_loc"))) rows = rows.Where(u => Eq(u.S("_loc"), c.Q("_loc")));
                return rows.Select(UserView).Select(u => { var b = UserBasic(u); b._ha = granted.Contains(b._id); return b; }).ToList();
            });
            foreach (var kind in new[] { "Invoice", "Delivery", "Collection" })
            {
                string k = kind.ToLowerInvariant();
                On<LT_User_Location_BO, Result_BO>("Set_Permission_" + kind, c =>
                    SetPermission(c, k, c.Q("_c_code"), XmlColumn(c.Q("_xml_str"), "uc"), null));
                On<LT_User_BO, List<LT_User_Basic_BO>>("Get_Permission_" + kind, c =>
                {
                    var granted = Permission(k, c.Q("_cc"));
                    return Users(c.Q("_cc")).Select(UserView).Select(u => { var b = UserBasic(u); b._ha = granted.Contains(b._id); return b; }).ToList();
                });
            }
        }

        // ---------------------------------------------------------------- company registration

        private Result_BO SetCompany(Call c)
        {
            var companies = Store.T("company");
            string option = (c.Q("_option") ?? "1").Trim();
            if (option == "1")
            {
                string userName = (c.Q("_user_name") ?? "").Trim();
                if (userName == "") return Fail("Please enter user name.");
                if (string.IsNullOrEmpty(c.Q("_user_pwd"))) return Fail("Please enter password.");
                if (Store.T("user").Any(u => Eq(u.S("_nm"), userName)))
                    return Fail("User name already exists. Please try another.");

                string cc = NextCompanyCode();
                var company = (JsonObject)c.J.DeepClone();
                company["_c_code"] = cc;
                if (string.IsNullOrEmpty(company.S("_reg_date"))) company["_reg_date"] = Today;
                if (string.IsNullOrEmpty(company.S("_first_date"))) company["_first_date"] = Today;
                company.Remove("_user_pwd");
                company.Remove("_module_id");
                companies.Add(company);

                // The company's admin: the posted user name and password.
                string uid = Store.NextId("user");
                var admin = new JsonObject
                {
                    ["_id"] = uid, ["_nm"] = userName, ["_pwd"] = c.Q("_user_pwd"), ["_fn"] = c.Q("_name") ?? "",
                    ["_em"] = c.Q("_email") ?? "", ["_mob"] = c.Q("_mobile") ?? "", ["_cc"] = cc, ["_st"] = "A",
                    ["_doj"] = Today, ["_eby"] = uid, ["_isadmin"] = "1",
                };
                Store.T("user").Add(admin);
                company["_admin_uid"] = uid;

                // The company's theme record: the Theme_BO defaults, named after the company.
                var theme = Bo.ToNode(new Theme_BO { _c_code = cc, _app_name = c.Q("_c_name") ?? "", _date = Today });
                Store.T("theme").Add(theme);

                Store.Save();
                var r = Ok("Company registered successfully.", uid);
                r._General_No = cc;
                return r;
            }

            var row = companies.FirstOrDefault(x => Eq(x.S("_c_code"), c.Q("_c_code")));
            if (row == null) return Fail("Company not found.");
            if (option == "3")
            {
                companies.Remove(row);
                Store.Save();
                return Ok("Deleted successfully.", row.S("_c_code"));
            }
            var posted = (JsonObject)c.J.DeepClone();
            posted.Remove("_user_pwd");
            // What the registration stored about the licence stays as it is.
            foreach (var f in new[] { "_expiry_date", "_no_of_officer", "_default_officer", "_first_date", "_reg_date", "_status", "_module_id" })
                posted.Remove(f);
            Merge(row, posted);
            var adminUser = Store.T("user").FirstOrDefault(u => Eq(u.S("_id"), row.S("_admin_uid")));
            if (adminUser != null)
            {
                string newName = (c.Q("_user_name") ?? "").Trim();
                if (newName != "" && !Eq(newName, adminUser.S("_nm")))
                {
                    if (Store.T("user").Any(u => Eq(u.S("_nm"), newName))) return Fail("User name already exists. Please try another.");
                    adminUser["_nm"] = newName;
                }
                if (!string.IsNullOrEmpty(c.Q("_user_pwd"))) adminUser["_pwd"] = c.Q("_user_pwd");
            }
            Store.Save();
            var res = Ok("Company information updated successfully.", row.S("_admin_uid"));
            res._General_No = row.S("_c_code");
            return res;
        }

        /// <summary>Company codes 101, 102, ... (apart from the user ids 1001, ...).</summary>
        private string NextCompanyCode()
        {
            var codes = Store.T("company").Select(x => x.S("_c_code")).ToList();
            int n = 100;
            while (codes.Contains((++n).ToString())) { }
            return n.ToString();
        }

        // ---------------------------------------------------------------- sign-in

        private JsonObject FindLogin(string id, string pwd)
        {
            if (string.IsNullOrWhiteSpace(id) || pwd == null) return null;
            return Store.T("user").FirstOrDefault(u => (Eq(u.S("_nm"), id) || Eq(u.S("_id"), id)) && u.S("_pwd") == pwd);
        }

        private bool IsAdmin(JsonObject u) =>
            u.S("_isadmin") == "1" || Permission("admin", u.S("_cc")).Contains(u.S("_id"));

        /// <summary>A sign-in: valid ("1", the user's record and the master lists) only for a kept user and password.</summary>
        private LT_User_Access_BO Login(Call c)
        {
            var u = FindLogin(c.Q("_uid"), c.Q("_pwd"));
            if (u == null)
                return new LT_User_Access_BO { _isvalid_user = "0", _message = "Invalid user name or password." };
            if (Eq(u.S("_st"), "I"))
                return new LT_User_Access_BO { _isvalid_user = "0", _message = "Your user is inactive. Please contact with your company administrator." };

            string cc = u.S("_cc"), id = u.S("_id");
            var dept = Store.T("department").FirstOrDefault(d => Eq(d.S("_uni_id"), u.S("_dept")));
            string admin = IsAdmin(u) ? "1" : "0";
            var a = new LT_User_Access_BO
            {
                _isvalid_user = "1",
                _message = "Login successful.",
                _uid = id,
                _empid = id,
                _admin_uid = id,
                _name = u.S("_nm"),
                _fn = FullName(u),
                _cc = cc,
                _pwd = u.S("_pwd"),
                _isadmin = admin,
                // The ordering module is the company's, as a super admin's extension kept it ("1" Tracking + Ordering).
                _has_access_mm = Store.T("company").Any(x => Eq(x.S("_c_code"), cc) && x.S("_module_id") == "1") ? "1" : "0",
                // No screen of the app makes a super admin (the product's own staff): only a kept user record says so.
                _is_sup_admin = u.S("_is_sup_admin") == "1" ? "1" : "0",
                _login_date = Today,
                _st = dept.S("_from") ?? "",
                _et = dept.S("_to") ?? "",
                _int = dept.S("_interval") ?? "",
                _is_need_trace = "1",
                _attendance_image = Setting(cc, "3") ?? "0",
                _customer_image = Setting(cc, "4") ?? "0",
                _meter_image = Setting(cc, "5") ?? "0",
                _visit_distance = Setting(cc, "6") ?? "",
                _visit_image = Setting(cc, "7") ?? "0",
                _coll_permission = Permission("collection", cc).Contains(id) ? "1" : "0",
                _invoice_permission = Permission("invoice", cc).Contains(id) ? "1" : "0",
                _delivery_permission = Permission("delivery", cc).Contains(id) ? "1" : "0",
                _os = c.Q("_os"),
                // The latest app version: the stand-in knows none newer than the one the app reported.
                _app_version = string.IsNullOrWhiteSpace(c.Q("_os")) ? "0" : c.Q("_os"),
                _model = c.Q("_model"),
                _manufacturer = c.Q("_manufacturer"),
                _device_id = c.Q("_device_id"),
                _token = c.Q("_token") ?? "",
                _list_master = Masters(cc),
                _list_product = Bo.ShapeAll<OR_Product_BO>(Store.T("product").Where(p => Eq(p.S("_cc"), cc)).Select(ProductView)),
            };
            var img = Bo.Shape<LT_User_BO>(u)._img_byte;
            if (img != null && img.Length > 0) a._user_image = img;
            return a;
        }

        private string Setting(string cc, string option) =>
            Store.T("company_setup").FirstOrDefault(r => Eq(r.S("_c_code"), cc) && Eq(r.S("_option"), option)).S("_value");

        // ---------------------------------------------------------------- permissions

        private HashSet<string> Permission(string kind, string subject)
        {
            var row = Store.T("permission").FirstOrDefault(r => r.S("kind") == kind && Eq(r.S("subject"), subject));
            return new HashSet<string>(row == null ? new List<string>() : Strings(row, "codes"), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Sets the codes a subject is granted; with a scope, only the codes within it are replaced.</summary>
        private Result_BO SetPermission(Call c, string kind, string subject, List<string> codes, HashSet<string> scope)
        {
            if (Bo.Blank(subject) && kind != "admin") return Fail("Please select officer.");
            var rows = Store.T("permission");
            var row = rows.FirstOrDefault(r => r.S("kind") == kind && Eq(r.S("subject"), subject));
            var kept = row == null ? new List<string>() : Strings(row, "codes");
            if (scope != null) kept = kept.Where(x => !scope.Contains(x)).ToList();
            else kept.Clear();
            kept.AddRange(codes.Where(x => !kept.Contains(x)));
            if (row == null)
            {
                row = new JsonObject { ["kind"] = kind, ["subject"] = subject, ["_c_code"] = c.Q("_c_code") ?? c.Q("_cc") };
                rows.Add(row);
            }
            row["codes"] = Array(kept);
            Store.Save();
            return Ok("Information saved successfully.", subject);
        }

        // ---------------------------------------------------------------- users as the app reads them

        /// <summary>Set_Lt_User_Ins_Upd_Del's op 6 (delete the officer), 5 (own profile fields), 7 (clear the home GPS).</summary>
        private Result_BO SetUserPart(Call c)
        {
            var u = Store.T("user").FirstOrDefault(x => Eq(x.S("_id"), c.Q("_id")) && Eq(x.S("_cc"), c.Q("_cc")));
            if (u == null) return Fail("User not found.");
            if (c.Q("_op") == "6")
            {
                Store.T("user").Remove(u);
                Store.Save();
                return Ok("Deleted successfully.", u.S("_id"));
            }
            var fields = c.Q("_op") == "7" ? new[] { "_off_lat", "_off_lng" }
                : new[] { "_fn", "_em", "_mob", "_off_lat", "_off_lng", "_pre_add", "_img_byte" };
            foreach (var f in fields)
                if (c.J[f] != null) u[f] = c.J[f].DeepClone();
            Store.Save();
            return Ok("Updated successfully.", u.S("_id"));
        }

        /// <summary>A user record with its names: _dtn department, _dgn designation, _ln location, _lc location code.</summary>
        private JsonObject UserView(JsonObject u)
        {
            var x = (JsonObject)u.DeepClone();
            x["_dtn"] = DeptName(u.S("_dept"));
            x["_dgn"] = DesigName(u.S("_des"));
            x["_ln"] = LocName(u.S("_loc"));
            x["_lc"] = u.S("_loc") ?? "";
            return x;
        }

        private static LT_User_Basic_BO UserBasic(JsonObject view)
        {
            var b = Bo.Shape<LT_User_Basic_BO>(view);
            b._nm = FullName(view);
            b._lc = view.S("_mob") ?? "";   // the number the officers' phone book shows and dials
            b._ha = false;
            return b;
        }

        // ---------------------------------------------------------------- master lists

        private static Master_BO M(string type, string cc, string code, string name, string status = null, string parent = null, string one = null, string two = null) =>
            new Master_BO
            {
                _Unique_ID = type, _c_code = cc ?? "0", _Code = code ?? "", _Name = name ?? "", _Status_Desc = status ?? "",
                _Parent_Code = parent ?? "", _Name_One = one ?? "", _Name_Two = two ?? "",
            };

        private Master_BO UserMaster(JsonObject u) =>
            M("5", u.S("_cc"), u.S("_id"), FullName(u), u.S("_st"), u.S("_dept"), u.S("_loc"), u.S("_des"));

        /// <summary>Lookup rows kept in table "master" under a type code (none of the app's methods sets them).</summary>
        private List<Master_BO> MasterRows(string cc, string type) =>
            Store.T("master").Where(r => Eq(r.S("_Unique_ID"), type) && (Bo.Blank(r.S("_c_code")) || Bo.Blank(cc) || Eq(r.S("_c_code"), cc)))
                .Select(Bo.Shape<Master_BO>).ToList();

        /// <summary>
        /// The master lists under the type codes TempDatabase_Update reads: 1 departments, 2 locations,
        /// 3 designations, 5 officers, 7 sales locations, 20 product types, 21 warehouses, 25 customers,
        /// 26 products, 29 suppliers, 30 customer types; and the kept lookup rows of table "master"
        /// (4 and 27 report lists, 6 bill types, 22 units, 23 collection modes, 24 invoice types, 28 visit
        /// types, 31 discount types), which no method of the app sets.
        /// </summary>
        private List<Master_BO> Masters(string cc, string only = null)
        {
            var list = new List<Master_BO>();
            bool Mine(JsonObject r, string field) => Bo.Blank(cc) || Eq(r.S(field), cc);
            foreach (var r in Store.T("department").Where(r => Mine(r, "_c_code")))
                list.Add(M("1", cc, r.S("_uni_id"), r.S("_name"), r.S("_status")));
            foreach (var r in Store.T("location").Where(r => Mine(r, "_c_code")))
                list.Add(M("2", cc, r.S("_uni_id"), r.S("_name"), r.S("_status"), r.S("_dept_uni_code")));
            foreach (var r in Store.T("designation").Where(r => Mine(r, "_c_code")))
                list.Add(M("3", cc, r.S("_uni_id"), r.S("_name"), r.S("_status")));
            foreach (var u in Users(cc))
                list.Add(UserMaster(u));
            foreach (var (table, type) in new[] { ("sales_location", "7"), ("product_type", "20"), ("warehouse", "21"), ("customer_type", "30") })
                foreach (var r in Store.T(table).Where(r => Mine(r, "_c_code")))
                    list.Add(M(type, cc, r.S("_Code"), r.S("_Name"), r.S("_Status_Desc"), r.S("_Parent_Code")));
            foreach (var r in Store.T("customer").Where(r => Mine(r, "_cc")))
                list.Add(M("25", cc, r.S("_cid"), r.S("_cnm"), r.S("_st"), r.S("_lid"), r.S("_cad"), r.S("_ctype")));
            foreach (var r in Store.T("product").Where(r => Mine(r, "_cc")))
                list.Add(M("26", cc, r.S("_pid"), r.S("_pnm"), r.S("_st"), r.S("_tid"), r.S("_unm"), Bo.Num(r.D("_rate"))));
            foreach (var r in Store.T("supplier").Where(r => Mine(r, "_cc")))
                list.Add(M("29", cc, r.S("_sid"), r.S("_snm"), r.S("_st"), null, r.S("_add"), r.S("_mob")));
            foreach (var r in Store.T("master").Where(r => Bo.Blank(r.S("_c_code")) || Mine(r, "_c_code")))
                list.Add(Bo.Shape<Master_BO>(r));
            return only == null ? list : list.Where(m => m._Unique_ID == only).ToList();
        }
    }
}
