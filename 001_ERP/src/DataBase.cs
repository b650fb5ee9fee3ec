/*
 * Stores the app's business objects in local SQLite databases through the sqlite-net API, with
 * each object type kept in its own database file under the app's personal folder. Every method
 * opens a new connection to that type's file, runs one operation and disposes the connection
 * before returning, so no connection or transaction is shared between calls. A table has to exist
 * before the insert, select, update or delete methods for it can succeed, which is what the
 * CreateTable methods are for; the DropTable methods remove a table, and CreateTable must run
 * again afterwards. Only SQLiteException is caught: boolean methods then return false, list
 * selects return null, the single-row selects return a default object and the id helper returns 1.
 */
using Android.App;
using BO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP
{
    /// <summary>
    /// Holds no state besides the folder path, so any number of instances can be created and they
    /// all reach the same files; every public method stands on its own and needs no prior call on
    /// the same instance.
    /// </summary>
    public class DataBase
    {
        #region Varible
        /// <summary>
        /// Folder that every database file name is combined with;
        /// Environment.SpecialFolder.Personal is the app's private files directory on Android, so
        /// all the .db files used below live side by side there.
        /// </summary>
        string db_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        #endregion
        #region Database_Update_BO
        /// <summary>
        /// Creates the Database_Update_BO table in Database_Update_BO.db from the class's mapped
        /// properties; sqlite-net's CreateTable leaves an existing table and its rows in place, so
        /// calling it again does not wipe stored data.
        /// </summary>
        public bool Database_Update_BO_CreateTable()
        {
            try
            {
                // The second argument is sqlite-net's storeDateTimeAsTicks flag; every connection
                // in this class passes true, so DateTime columns are written and read as tick
                // counts, and all connections to the same file must agree on it for old rows to
                // read back correctly.
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db"), true))
                {
                    _conn.CreateTable<Database_Update_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                // Only the message is logged, under the SQLiteEx tag at info level; the caller
                // sees nothing but the false return.
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Adds every object in the list through a single InsertAll call; an empty list writes
        /// nothing and still returns true.
        /// </summary>
        public bool Database_Update_BO_Insert(List<Database_Update_BO> bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db"), true))
                {
                    _conn.InsertAll(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns all rows as a new list, which is empty when the table has no rows and null only
        /// when SQLite raises an error, such as when the table does not exist, so callers must tell
        /// those two cases apart.
        /// </summary>
        public List<Database_Update_BO> Database_Update_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db"), true))
                {
                    // Select(i => i) is an identity projection; ToList runs the query while the
                    // connection is still open, which is needed because the connection is disposed
                    // as soon as the using block is left.
                    return (_conn.Table<Database_Update_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                // null here, rather than an empty list, is what tells the caller that the read
                // failed.
                return null;
            }
        }
        /// <summary>
        /// Empties the table but keeps its definition, so inserts can follow without calling
        /// CreateTable again.
        /// </summary>
        public bool Database_Update_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db"), true))
                {
                    _conn.DeleteAll<Database_Update_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        #endregion
        #region LT_User_Access_BO
        /// <summary>
        /// Same pattern as the other CreateTable methods, but the exception is swallowed without
        /// logging, so only the false return shows a failure.
        /// </summary>
        public bool LT_User_Access_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    _conn.CreateTable<LT_User_Access_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Inserts one user-access record; LT_User_Own_Info_Select returns only the first row, so
        /// which record counts as the user's own depends on what the table already holds.
        /// </summary>
        public bool LT_User_Access_BO_Insert(LT_User_Access_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns every stored user-access row, an empty list for an empty table, or null when
        /// SQLite raises an error.
        /// </summary>
        public List<LT_User_Access_BO> LT_User_Access_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    return (_conn.Table<LT_User_Access_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the first stored row, or a newly constructed LT_User_Access_BO when the table is
        /// empty or an SQLiteException occurs, so the result is never null and callers can read its
        /// fields without a null check.
        /// </summary>
        public LT_User_Access_BO LT_User_Own_Info_Select()
        {
            LT_User_Access_BO order_bo = new LT_User_Access_BO();
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    // FirstOrDefault yields null on an empty table and ?? falls back to the
                    // default built above; since no order is given, the first row is whichever one
                    // SQLite returns first.
                    order_bo = _conn.Table<LT_User_Access_BO>().FirstOrDefault() ?? order_bo;
                    return order_bo;
                }
            }
            catch (SQLite.SQLiteException)
            {
                // Returns the same default instance built before the try, which keeps the
                // never-null result on failure as well.
                return order_bo;
            }
        }
        public bool LT_User_Access_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    _conn.DeleteAll<LT_User_Access_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Writes _st and _isvalid_user from bo into every row, because the statement has no where
        /// clause; with a single stored row this updates that row, and all other fields of bo are
        /// ignored.
        /// </summary>
        public bool LT_User_Access_BO_Update(LT_User_Access_BO bo)
        {
            try
            {

                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    // Query<WebService_BO> is used only to execute the statement and its mapped
                    // result is discarded; an update that matches no rows still returns true.
                    _conn.Query<WebService_BO>("Update LT_User_Access_BO set _st=?,_isvalid_user=?", bo._st, bo._isvalid_user);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Sets only _attendance_image on every row; this method and the three below each change a
        /// single column, so one value can be saved without overwriting the others.
        /// </summary>
        public bool LT_User_Access_BO_Update_Attendance_Image(LT_User_Access_BO bo)
        {
            try
            {

                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    _conn.Query<WebService_BO>("Update LT_User_Access_BO set _attendance_image=?", bo._attendance_image);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Sets only _customer_image on every row, leaving the other stored images and fields as
        /// they are.
        /// </summary>
        public bool LT_User_Access_BO_Update_Customer_Image(LT_User_Access_BO bo)
        {
            try
            {

                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    _conn.Query<WebService_BO>("Update LT_User_Access_BO set _customer_image=?", bo._customer_image);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Sets only _meter_image on every row, leaving the other stored images and fields as they
        /// are.
        /// </summary>
        public bool LT_User_Access_BO_Update_Meter_Image(LT_User_Access_BO bo)
        {
            try
            {

                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    _conn.Query<WebService_BO>("Update LT_User_Access_BO set _meter_image=?", bo._meter_image);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Stores bo._visit_distance into every row; the value is bound as a parameter, so it is
        /// written with whatever type the property holds.
        /// </summary>
        public bool LT_User_Access_BO_Update_Customer_Visit_Distance(LT_User_Access_BO bo)
        {
            try
            {

                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    _conn.Query<WebService_BO>("Update LT_User_Access_BO set _visit_distance=?", bo._visit_distance);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion
        #region WebService_BO
        /// <summary>
        /// Creates the WebService_BO table in its own file, WebService_BO.db, separate from the
        /// tables of the other types.
        /// </summary>
        public bool WebService_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    _conn.CreateTable<WebService_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Adds one row; because WebService_BO_Update rewrites _URL_Name on all rows, any number of
        /// stored rows end up carrying the same URL after an update.
        /// </summary>
        public bool WebService_BO_Insert(WebService_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns every stored row, an empty list for an empty table, or null when SQLite raises
        /// an error.
        /// </summary>
        public List<WebService_BO> WebService_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    return (_conn.Table<WebService_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        public bool WebService_BO_Update(WebService_BO bo)
        {
            try
            {

                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    // Replaces _URL_Name in every row with bo._URL_Name; no other column changes
                    // and no row is added, so on an empty table nothing is stored and true is
                    // still returned.
                    _conn.Query<WebService_BO>("Update WebService_BO set _URL_Name=?", bo._URL_Name);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Removes all rows but keeps the table, so WebService_BO_Insert can be called directly
        /// afterwards.
        /// </summary>
        public bool WebService_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    _conn.DeleteAll<WebService_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion
        #region FTP_Server_BO
        /// <summary>
        /// Creates the FTP_Server_BO table in FTP_Server_BO.db if it is not already there.
        /// </summary>
        public bool FTP_Server_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db"), true))
                {
                    _conn.CreateTable<FTP_Server_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Adds one FTP server row; the table is read back only as a whole list through
        /// FTP_Server_BO_Select, as this region has no filtered select or update.
        /// </summary>
        public bool FTP_Server_BO_Insert(FTP_Server_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns all FTP server rows in the order SQLite returns them, an empty list when none
        /// are stored, or null on an SQLiteException.
        /// </summary>
        public List<FTP_Server_BO> FTP_Server_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db"), true))
                {
                    return (_conn.Table<FTP_Server_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Empties the FTP server table while keeping its definition.
        /// </summary>
        public bool FTP_Server_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db"), true))
                {
                    _conn.DeleteAll<FTP_Server_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        #endregion
        #region AD_BO
        /// <summary>
        /// The AD_BO methods swallow SQLiteException without logging, so a failure shows up only as
        /// a false or null return.
        /// </summary>
        public bool AD_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db"), true))
                {
                    _conn.CreateTable<AD_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Inserts one AD_BO row into AD_BO.db.
        /// </summary>
        public bool AD_BO_Insert(AD_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns all AD_BO rows, an empty list when none are stored, or null when the read fails.
        /// </summary>
        public List<AD_BO> AD_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db"), true))
                {
                    return (_conn.Table<AD_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Deletes all AD_BO rows and keeps the table.
        /// </summary>
        public bool AD_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db"), true))
                {
                    _conn.DeleteAll<AD_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        #endregion
        #region LT_Location_BO
        /// <summary>
        /// Removes the LT_Location_BO table with all its rows; until LT_Location_BO_CreateTable
        /// runs again, the insert, select and delete methods for this table fail and return false
        /// or null.
        /// </summary>
        public bool LT_Location_BO_DropTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    _conn.DropTable<LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// After LT_Location_BO_DropTable this builds a new, empty table from the current class
        /// layout, unlike LT_Location_BO_Delete_All, which keeps the existing table definition.
        /// </summary>
        public bool LT_Location_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    _conn.CreateTable<LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Inserts one location row; rows are not deduplicated here, so the same coordinates and
        /// time can be stored more than once.
        /// </summary>
        public bool LT_Location_BO_Insert(LT_Location_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns all stored location rows, an empty list when none exist, or null when the table
        /// is missing or the read fails.
        /// </summary>
        public List<LT_Location_BO> LT_Location_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    return (_conn.Table<LT_Location_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Deletes every location row but keeps the table, so no CreateTable call is needed before
        /// the next insert.
        /// </summary>
        public bool LT_Location_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    _conn.DeleteAll<LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes the rows whose _longitude, _latitude and _loc_datetime all equal bo's values, so
        /// a row returned by LT_Location_BO_Select can be removed by passing it back; every
        /// duplicate with the same three values is removed with it.
        /// </summary>
        public bool LT_Location_BO_Delete(LT_Location_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    // Execute returns the number of rows removed, which is ignored, so zero
                    // matches still returns true; if _loc_datetime is a DateTime it is bound as
                    // ticks because of the connection flag, which is how Insert stored it.
                    _conn.Execute("delete from LT_Location_BO where _longitude=? and _latitude=? and _loc_datetime=?", bo._longitude, bo._latitude, bo._loc_datetime);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion
        #region LT_GPS_Info_BO
        /// <summary>
        /// Removes the LT_GPS_Info_BO table and its rows; LT_GPS_Info_BO_CreateTable has to run
        /// before the table can be used again.
        /// </summary>
        public bool LT_GPS_Info_BO_DropTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    _conn.DropTable<LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Creates the LT_GPS_Info_BO table if it is missing, for example right after
        /// LT_GPS_Info_BO_DropTable.
        /// </summary>
        public bool LT_GPS_Info_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    _conn.CreateTable<LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Inserts one GPS info row into LT_GPS_Info_BO.db.
        /// </summary>
        public bool LT_GPS_Info_BO_Insert(LT_GPS_Info_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns all GPS info rows, an empty list for an empty table, or null when SQLite raises
        /// an error.
        /// </summary>
        public List<LT_GPS_Info_BO> LT_GPS_Info_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    return (_conn.Table<LT_GPS_Info_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Deletes every GPS info row and keeps the table.
        /// </summary>
        public bool LT_GPS_Info_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    _conn.DeleteAll<LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Writes bo._et into the _et column of every row, as there is no where clause; the other
        /// columns keep their stored values.
        /// </summary>
        public bool LT_GPS_Info_BO_Update(LT_GPS_Info_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    // Unlike the LT_User_Access_BO updates, this one goes through Execute, which
                    // runs the statement and returns an affected-row count that is not used here.
                    _conn.Execute("update LT_GPS_Info_BO set _et=?", bo._et);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion
        #region Location_Service_BO
        /// <summary>
        /// Creates the Location_Service_BO table in Location_Service_BO.db, logging the message
        /// when SQLite fails.
        /// </summary>
        public bool Location_Service_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db"), true))
                {
                    _conn.CreateTable<Location_Service_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Inserts one Location_Service_BO row; a failure is logged and reported as false.
        /// </summary>
        public bool Location_Service_BO_Insert(Location_Service_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns all Location_Service_BO rows, an empty list for an empty table, or null after
        /// logging an SQLiteException.
        /// </summary>
        public List<Location_Service_BO> Location_Service_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db"), true))
                {
                    return (_conn.Table<Location_Service_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Deletes every Location_Service_BO row and keeps the table.
        /// </summary>
        public bool Location_Service_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db"), true))
                {
                    _conn.DeleteAll<Location_Service_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        #endregion
        #region Main_Master_BO
        /// <summary>
        /// The file is named Main_Master_BO.db, but the mapped type, and therefore the table, is
        /// Master_BO, which is the name the SQL queries in this region use.
        /// </summary>
        public bool Main_Master_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    _conn.CreateTable<Master_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Adds the whole list of master rows in one InsertAll call; rows of different kinds share
        /// this one table and are told apart by _Unique_ID, as the filtered selects below show.
        /// </summary>
        public bool Main_Master_BO_Insert(List<Master_BO> bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    _conn.InsertAll(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns every master row, unfiltered and in the order SQLite returns them; the overload
        /// below filters by kind and sorts by name.
        /// </summary>
        public List<Master_BO> Main_Master_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    return (_conn.Table<Master_BO>().Select(i => i).ToList());
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        public List<Master_BO> Main_Master_BO_Select(int _master_type)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    // Matches _Unique_ID against _master_type converted to text and sorts by
                    // _Name; for _master_type 3 the bound value is "3", and an empty list comes
                    // back when no row has that id.
                    return (_conn.Query<Master_BO>("select * from Master_BO where _Unique_ID=? order by _Name", _master_type.ToString()));
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Clears all master rows of every kind at once, because they share a single table.
        /// </summary>
        public bool Main_Master_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    _conn.DeleteAll<Master_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        public List<Master_BO> Visit_Type_Except_One_Select(int _master_type)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    // Same filter and order as Main_Master_BO_Select(int), but leaves out rows
                    // whose _Code is 1; a row with a null _Code is also dropped, because NULL <> 1
                    // is not true in SQL. For _master_type 2 it returns rows with _Unique_ID "2"
                    // and any other _Code, sorted by _Name.
                    return (_conn.Query<Master_BO>("select * from Master_BO where _Unique_ID=? and _Code<>1 order by _Name", _master_type.ToString()));
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        #endregion
        #region Theme_BO
        /// <summary>
        /// Creates the Theme_BO table in Theme_BO.db, logging the message if SQLite fails.
        /// </summary>
        public bool Theme_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Theme_BO.db"), true))
                {
                    _conn.CreateTable<Theme_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Inserts a theme row; Theme_BO_Select uses only the first row it reads, so rows added
        /// after that one do not change the theme it returns.
        /// </summary>
        public bool Theme_BO_Insert(Theme_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Theme_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns the first stored theme row, or a new Theme_BO with _status set to false when the
        /// table is empty or cannot be read, so callers can test _status instead of checking for
        /// null.
        /// </summary>
        public Theme_BO Theme_BO_Select()
        {
            Theme_BO _bo = new Theme_BO();
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Theme_BO.db"), true))
                {
                    var _list = _conn.Table<Theme_BO>().Select(i => i).ToList();
                    if (_list.Count == 0)
                    {
                        _bo._status = false;
                        return _bo;
                    }
                    // The stored row replaces the default object, so the caller sees whatever
                    // _status that row was saved with, not a value set here.
                    _bo = _list[0];
                    return _bo;
                }
            }
            catch (SQLite.SQLiteException)
            {
                // The failure path marks the default object the same way as the empty-table case,
                // so callers cannot tell the two apart.
                _bo._status = false;
                return _bo;
            }
        }
        /// <summary>
        /// Deletes the stored theme rows; Theme_BO_Select then returns a default with _status false
        /// until a new theme is inserted.
        /// </summary>
        public bool Theme_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Theme_BO.db"), true))
                {
                    _conn.DeleteAll<Theme_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Android.Util.Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion
        #region LT_Customer_View_BO
        /// <summary>
        /// Creates the LT_Customer_View_BO table in LT_Customer_View_BO.db; failures are not
        /// logged.
        /// </summary>
        public bool LT_Customer_View_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Customer_View_BO.db"), true))
                {
                    _conn.CreateTable<LT_Customer_View_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes every customer view row and keeps the table.
        /// </summary>
        public bool LT_Customer_View_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Customer_View_BO.db"), true))
                {
                    _conn.DeleteAll<LT_Customer_View_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Adds the whole list of customer view rows in one InsertAll call; an empty list stores
        /// nothing and returns true.
        /// </summary>
        public bool LT_Customer_View_BO_Insert(List<LT_Customer_View_BO> bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Customer_View_BO.db"), true))
                {
                    _conn.InsertAll(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns every customer view row sorted by _cnm; _val stays empty, so no where clause is
        /// added and the contents of _bo do not narrow the result. A null _bo throws
        /// NullReferenceException from ToString, which this catch does not handle.
        /// </summary>
        public List<LT_Customer_View_BO> LT_Customer_View_BO_Select(LT_Customer_View_BO _bo)
        {
            try
            {
                string _val = "";
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Customer_View_BO.db"), true))
                {
                    return (_conn.Query<LT_Customer_View_BO>("select * from LT_Customer_View_BO " + _val + " order by _cnm", _bo.ToString()));
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }

        #endregion
        #region LT_Customer_BO
        /// <summary>
        /// Creates the LT_Customer_BO table in LT_Customer_BO.db if it does not exist yet.
        /// </summary>
        public bool LT_Customer_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Customer_BO.db"), true))
                {
                    _conn.CreateTable<LT_Customer_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes every customer row but keeps the table definition.
        /// </summary>
        public bool LT_Customer_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Customer_BO.db"), true))
                {
                    _conn.DeleteAll<LT_Customer_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Adds the whole list of customer rows through one InsertAll call.
        /// </summary>
        public bool LT_Customer_BO_Insert(List<LT_Customer_BO> bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Customer_BO.db"), true))
                {
                    _conn.InsertAll(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Builds the where clause from up to three filters, where a field equal to "0" means no
        /// filter on that column. With _oid "5", _lid "0" and _ctype "2" the query becomes select *
        /// from LT_Customer_BO where _oid=? and _ctype=? order by _cnm with arguments "5" and "2";
        /// with all three "0" every row is returned, sorted by _cnm.
        /// </summary>
        public List<LT_Customer_BO> LT_Customer_BO_Select(LT_Customer_BO _bo)
        {
            try
            {
                string _val = "";
                List<object> _args = new List<object>();
                // A null field is not equal to "0", so it still adds a filter that binds NULL, and
                // a comparison with NULL matches no row in SQL.
                if (_bo._oid != "0")
                {
                    _val = "where _oid=?";
                    _args.Add(_bo._oid);
                }
                if (_bo._lid != "0")
                {
                    // The first active filter opens the where clause and later ones are joined
                    // with and; each value is appended to _args in the same order as its
                    // placeholder, which is what keeps parameters and columns lined up.
                    if (_val == "")
                        _val = "where _lid=?";
                    else
                        _val += " and _lid=?";
                    _args.Add(_bo._lid);
                }
                if (_bo._ctype != "0")
                {
                    if (_val == "")
                        _val = "where _ctype=?";
                    else
                        _val += " and _ctype=?";
                    _args.Add(_bo._ctype);
                }
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Customer_BO.db"), true))
                {
                    // Only fixed column text is concatenated into the SQL; the caller's values are
                    // passed as bound parameters.
                    return (_conn.Query<LT_Customer_BO>("select * from LT_Customer_BO " + _val + " order by _cnm", _args.ToArray()));
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        #endregion
        #region Service_Check_BO
        /// <summary>
        /// Creates the Service_Check_BO table in Service_Check_BO.db; failures are not logged.
        /// </summary>
        public bool Service_Check_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Service_Check_BO.db"), true))
                {
                    _conn.CreateTable<Service_Check_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Stores bo as given, including its _ID; Service_Check_BO_Select_MaxID supplies the next
        /// value for that field.
        /// </summary>
        public bool Service_Check_BO_Insert(Service_Check_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Service_Check_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns one more than the largest stored _ID, for example 8 when the highest _ID is 7;
        /// when the query raises an SQLiteException, for instance because the table does not exist
        /// yet, it returns 1, so numbering starts there.
        /// </summary>
        public int Service_Check_BO_Select_MaxID()
        {
            int i = 0;
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Service_Check_BO.db"), true))
                {
                    // max(_ID) is aliased as _ID so sqlite-net maps the aggregate onto that
                    // property; an aggregate query without group by always yields exactly one row,
                    // so the [0] index has a row to read.
                    i = _conn.Query<Service_Check_BO>("select max(_ID) _ID from Service_Check_BO").ToList()[0]._ID + 1;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return 1;
            }
            return i;
        }
        public List<Service_Check_BO> Service_Check_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Service_Check_BO.db"), true))
                {
                    // Sorts by _ID descending, so the largest id, which is the most recently
                    // numbered record when ids come from Service_Check_BO_Select_MaxID, comes
                    // first.
                    return (_conn.Query<Service_Check_BO>("select * from Service_Check_BO  order by _ID desc"));
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Deletes every service check row and keeps the table.
        /// </summary>
        public bool Service_Check_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Service_Check_BO.db"), true))
                {
                    _conn.DeleteAll<Service_Check_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }

        #endregion
        #region Location_Update_BO
        /// <summary>
        /// Creates the Location_Update_BO table in Location_Update_BO.db; failures are not logged.
        /// </summary>
        public bool Location_Update_BO_CreateTable()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Update_BO.db"), true))
                {
                    _conn.CreateTable<Location_Update_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Inserts one Location_Update_BO row.
        /// </summary>
        public bool Location_Update_BO_Insert(Location_Update_BO bo)
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Update_BO.db"), true))
                {
                    _conn.Insert(bo);
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads all rows through raw SQL instead of Table&lt;T&gt;; with no order by clause, rows
        /// come back in whatever order SQLite returns them.
        /// </summary>
        public List<Location_Update_BO> Location_Update_BO_Select()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Update_BO.db"), true))
                {
                    return (_conn.Query<Location_Update_BO>("select * from Location_Update_BO"));
                }
            }
            catch (SQLite.SQLiteException)
            {
                return null;
            }
        }
        /// <summary>
        /// Deletes every Location_Update_BO row and keeps the table.
        /// </summary>
        public bool Location_Update_BO_Delete_All()
        {
            try
            {
                using (var _conn = new SQLite.SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Update_BO.db"), true))
                {
                    _conn.DeleteAll<Location_Update_BO>();
                    return true;
                }
            }
            catch (SQLite.SQLiteException)
            {
                return false;
            }
        }
        #endregion
    }
}
