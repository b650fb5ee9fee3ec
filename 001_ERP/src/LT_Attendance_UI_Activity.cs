/*
 * Shows one report for one user over a date range, chosen by the "option" string in the launching
 * intent. OnCreate reads the target user (as JSON), the two dates and the option, fills the
 * header, wires the events, and then calls Initial_View. Initial_View loads the user photo and
 * calls Populate_ListView. Populate_ListView checks the range, shows a progress dialog and, on a
 * worker thread, calls the one web service that matches the option. It stores the result in a list
 * field and binds a matching adapter on the UI thread. Item clicks later read those same list
 * fields by position to open detail screens.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using ERP;
using FFImageLoading.Views;
using Newtonsoft.Json;
using Android.Content.PM;
using Android.Content;
using System.Threading;

namespace ERP
{
   /// <summary>
   /// Because orientation and screen size changes are declared as handled, rotating the device does
   /// not recreate the activity, so OnCreate and the report load are not run again.
   /// </summary>
   [Activity( Label = "",  ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
   public class LT_Attendance_UI_Activity : Activity
   {
      /// <summary>
      /// One adapter field per report type; only the one matching _option is created and bound to
      /// lv_curr_user.
      /// </summary>
      LT_Adapter_Listview_Attendance adapter_listview;
      LT_Adapter_Listview_Location_OFF adapter_loc_off_listview;
      LT_Adapter_Listview_Travelling adapter_travelling;
      LT_Adapter_Listview_Task_Feedback adapter_task;
      LT_Adapter_Listview_Task_Assign_Search adapter_task_own;
      LT_Adapter_Listview_Customer_Visit adapter_customer_visit;
      LT_Adapter_Listview_Tour adapter_tour;
      LT_Adapter_Listview_Bill adapter_bill;
      LT_Adapter_Listview_Vehicle adapter_vehicle;
      Adapter_Listview_Leave adapter_leave;
      /// <summary>
      /// The signed-in user's own record, replaced in FindViews by the row read from the local
      /// database; its _uid and _cc go into every report request.
      /// </summary>
      BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
      /// <summary>
      /// Each list field is replaced by the result of its web service call; the click handler
      /// indexes the list for the current option by row position, so it must be the same list the
      /// bound adapter shows.
      /// </summary>
      List<BO.LT_User_Attendance_BO> _ulist = new List<BO.LT_User_Attendance_BO>();
      List<BO.LT_GPS_Info_BO> _loc_off_list = new List<BO.LT_GPS_Info_BO>();
      List<BO.LT_Travelling_BO> _list_travelling = new List<BO.LT_Travelling_BO>();
      List<BO.LT_Bill_BO> _list_bill = new List<BO.LT_Bill_BO>();
      List<BO.LT_Task_View_BO> _list_task = new List<BO.LT_Task_View_BO>();
      List<BO.LT_Task_BO> _list_task_own = new List<BO.LT_Task_BO>();
      /// <summary>
      /// Filled by both the visit_report and collection_report branches, and sent whole to the map
      /// screen by Btn_View_Click.
      /// </summary>
      List<BO.LT_Visit_BO> _list_customer_visit = new List<BO.LT_Visit_BO>();
      List<BO.LT_Tour_BO> _list_tour = new List<BO.LT_Tour_BO>();
      List<BO.LT_Collection_BO> _list_collection = new List<BO.LT_Collection_BO>();
      List<BO.LT_Vehicle_BO> _list_vehicle = new List<BO.LT_Vehicle_BO>();
      List<BO.Leave_BO> _list_leave = new List<BO.Leave_BO>();
      /// <summary>
      /// The user the report is about, deserialized from the intent; its _id is sent as the sub
      /// user id in each request.
      /// </summary>
      BO.LT_User_BO _user = new BO.LT_User_BO();
      ListView lv_curr_user;
      LinearLayout lout_view;
      TextView tv_name, tv_desig, tv_dept, tv_loc;
      ImageView img_view;
      ImageViewAsync img_user;
      /// <summary>
      /// Date strings from the intent; they must be parseable by DateTime.Parse, or
      /// Populate_ListView stops at its range check and nothing loads.
      /// </summary>
      String fr_date, to_date;
      /// <summary>
      /// Must equal the name of one LT_Activity_Options member to select a report; any other value
      /// loads no list, although the progress dialog is still shown and dismissed.
      /// </summary>
      string _option = "";
      /// <summary>
      /// The order matters: views are found before the header is filled, and _user and _option are
      /// set before Initial_View starts a load that reads them.
      /// </summary>
      protected override void OnCreate(Bundle bundle)
      {
         base.OnCreate(bundle);
         // The action bar is hidden, so the header text views in the layout act as the title area.
         ActionBar.Hide();
         SetContentView(Resource.Layout.LT_Attendance_UI_Layout);
         FindViews();
         // The "LT_User_BO" extra must hold a serialized user, because _user is dereferenced on
         // the next lines to fill the header.
         _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
         fr_date = Intent.GetStringExtra("fr_date");
         to_date = Intent.GetStringExtra("to_date");
         _option = Intent.GetStringExtra("option");
         tv_name.Text = _user._nm;
         tv_desig.Text = _user._dgn;
         tv_dept.Text = _user._dtn;
         tv_loc.Text = _user._ln;
         HandleEvents();
         Initial_View();
      }
      /// <summary>
      /// Besides looking up the views, this loads _me from the local database, so it must run
      /// before any request is built.
      /// </summary>
      private void FindViews()
      {
         _me = new DataBase().LT_User_Own_Info_Select();
         tv_name = FindViewById<TextView>(Resource.Id.tv_name);
         tv_desig = FindViewById<TextView>(Resource.Id.tv_designation);
         tv_dept = FindViewById<TextView>(Resource.Id.tv_dept);
         tv_loc = FindViewById<TextView>(Resource.Id.tv_loc);
         img_user = FindViewById<ImageViewAsync>(Resource.Id.img_user);
         lout_view = FindViewById<LinearLayout>(Resource.Id.lout_view);
         lv_curr_user = FindViewById<ListView>(Resource.Id.lv_curr_user);
         img_view = FindViewById<ImageView>(Resource.Id.img_show);

         // Focus is moved to the root layout when the screen opens.
         RelativeLayout view_main = FindViewById<RelativeLayout>(Resource.Id.view_main);
         view_main.RequestFocus();


      }
      private void HandleEvents()
      {
         // Row clicks open detail screens only for the visit, travelling and bill options.
         lv_curr_user.ItemClick += Lv_curr_user_ItemClick;
         // The image button opens the map of all loaded visits; its row (lout_view) is made
         // visible only by the visit and collection branches.
         img_view.Click += Btn_View_Click;
      }
      /// <summary>
      /// The photo load and the list load sit in separate try blocks, so a failed photo load does
      /// not stop the report from loading.
      /// </summary>
      private void Initial_View()
      {

         try
         {
            new MyCommon_BLL().Set_User_Image_ImageViewAsync(_user._id, img_user);
         }
         catch (Exception ex) { }
         try
         {
            // Populate_ListView returns as soon as its worker thread starts; this try does not
            // cover errors raised on that thread, and the list fills in later.
            Populate_ListView();
         }
         catch (Exception ex) { }
      }

      #region Events

      /// <summary>
      /// Sends the target user and the full current visit list to the all-locations map; an empty
      /// or unloaded list is sent as it is. The request code passed is 3.
      /// </summary>
      private void Btn_View_Click(object sender, EventArgs e)
      {

         Intent intent = new Intent(this, typeof(LT_Customer_Visit_All_Location_View_Activity));
         intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user));
         intent.PutExtra("LT_Visit_BO", JsonConvert.SerializeObject(_list_customer_visit));
         StartActivityForResult(intent, 3);


      }

      /// <summary>
      /// The row position is used as an index into the list that belongs to the current option. For
      /// collection_report and attendance, a click does nothing, and any exception, such as an
      /// out-of-range index, is caught and ignored.
      /// </summary>
      private void Lv_curr_user_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
      {
         try
         {
            if (_option == MyEnum.LT_Activity_Options.visit_report.ToString())
            {
               // A user object is built from the visit row, carrying the row's _cnm and _uid, so
               // the location screen gets that row's values rather than _user.
               BO.LT_User_BO user = new BO.LT_User_BO();
               user._nm = _list_customer_visit[e.Position]._cnm;
               user._id = _list_customer_visit[e.Position]._uid;

               Intent intent = new Intent(this, typeof(LT_Customer_Visit_Location_View_Activity));
               intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(user));
               // Both coordinate pairs of the row are passed: _lat/_lng as "clat"/"clng" and
               // _vlat/_vlng as "vlat"/"vlng".
               intent.PutExtra("clat", _list_customer_visit[e.Position]._lat);
               intent.PutExtra("clng", _list_customer_visit[e.Position]._lng);
               intent.PutExtra("vlat", _list_customer_visit[e.Position]._vlat);
               intent.PutExtra("vlng", _list_customer_visit[e.Position]._vlng);
               StartActivity(intent);
            }
            else if (_option == MyEnum.LT_Activity_Options.travellling.ToString())
            {
               BO.LT_Travelling_BO to = new BO.LT_Travelling_BO();
               to = _list_travelling[e.Position];
               Intent intent = new Intent(this, typeof(LT_Travelling_Activity));
               intent.PutExtra("LT_Travelling_BO", JsonConvert.SerializeObject(to));
               // The option extra is put as the integer 10, not as a string.
               intent.PutExtra("option", 10);
               StartActivity(intent);
            }
            else if (_option == MyEnum.LT_Activity_Options.bill_report.ToString())
            {
               BO.LT_Bill_BO bill = new BO.LT_Bill_BO();
               bill = _list_bill[e.Position];
               Intent intent = new Intent(this, typeof(LT_Bill_Entry_Activity));
               intent.PutExtra("LT_Bill_BO", JsonConvert.SerializeObject(bill));
               intent.PutExtra("option", 10);
               StartActivity(intent);
            }
            else if (_option == MyEnum.LT_Activity_Options.attendance.ToString())
            {

            }
         }
         catch (Exception ex) { }
      }

      #endregion
      /// <summary>
      /// Builds one shared request, LT_Report_BO, from the dates and ids, then starts a worker
      /// thread that runs a single branch selected by _option. Each branch replaces its list field
      /// and posts the adapter binding to the UI thread. The bill, leave, visit, collection, tour
      /// and vehicle branches build their own request objects with the same dates and ids.
      /// </summary>
      private async void Populate_ListView()
      {
         ProgressDialog prodialog;
         try
         {
            BO.LT_Report_BO bo = new BO.LT_Report_BO();
            bo._from_date = fr_date;
            bo._to_date = to_date;
            // The range is rejected when the from value is later than the to value. For example,
            // from 10:00 to 09:30 on the same day gives +30 minutes and is rejected with a
            // message. Equal values give 0 minutes and pass.
            if (DateTime.Parse(bo._from_date).Subtract(DateTime.Parse(bo._to_date)).TotalMinutes > 0)
            {
               new MyMessageForm().Information_Message(this, "To Time cannot less than From time. Please enter valid time.");
               return ;
            }
            // Department and location are sent as the fixed string "0". The sub user is the viewed
            // user, and the user id and cc come from _me.
            bo._dept_code = "0";
            bo._loc_code = "0";
            bo._sub_user_id = _user._id;
            bo._report_file_name = "";
            bo._report_format = "";
            bo._user_id = _me._uid.ToString();
            bo._cc = _me._cc.ToString();
            // Option 1 is used by the attendance, location-off, travelling and own-task calls; the
            // task_repot branch changes it to 3 on this same object before its call.
            bo._option = 1;
            // The dialog is created here and shown before the thread starts; the worker lambda
            // dismisses it at its end.
            prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
               prodialog.Show();
               // ThreadStart returns void, so the async lambda runs as async void: the thread runs
               // until the first await that does not finish synchronously, and the rest of the
               // lambda, including the Dismiss call, resumes after that await completes.
               new System.Threading.Thread(
               new System.Threading.ThreadStart(async () =>
               {
                  try
                  {
                     // The attendance and location-off services are called without await and
                     // return their lists directly on the worker thread.
                     if (_option == MyEnum.LT_Activity_Options.attendance.ToString())
                     {
                        _ulist = new LT_WebService_Access().Get_Lt_User_Attendance_Info(bo);
                        // Adapters are created and bound inside RunOnUiThread because views may
                        // only be changed on the UI thread.
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              // A null result leaves the previous adapter, if any, in place, and
                              // this branch shows no message.
                              if (_ulist != null)
                              {
                                 adapter_listview = new LT_Adapter_Listview_Attendance(this, Resource.Layout.LT_Adapter_Listview_Attendance, _ulist, 2);
                                 lv_curr_user.Adapter = adapter_listview;

                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });

                     }
                     else if (_option == MyEnum.LT_Activity_Options.location_service_off.ToString())
                     {
                        _loc_off_list = new LT_WebService_Access().Get_Lt_Location_Service_OFF_Info(bo);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_loc_off_list != null)
                              {
                                 adapter_loc_off_listview = new LT_Adapter_Listview_Location_OFF(this, Resource.Layout.LT_Adapter_Listview_Location_OFF_Info, _loc_off_list, 2);
                                 lv_curr_user.Adapter = adapter_loc_off_listview;
                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });
                     }
                     else if (_option == MyEnum.LT_Activity_Options.travellling.ToString())
                     {
                        // The travelling, bill, leave, task, visit, collection, tour and vehicle
                        // services are awaited instead.
                        _list_travelling = await new LT_WebService_Access().Get_Lt_User_Travelling_Info(bo);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_travelling != null)
                              {
                                 adapter_travelling = new LT_Adapter_Listview_Travelling(this, Resource.Layout.LT_Adapter_Listview_Travelling, _list_travelling, 2);
                                 lv_curr_user.Adapter = adapter_travelling;

                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });

                     }
                     else if (_option == MyEnum.LT_Activity_Options.bill_report.ToString())
                     {
                        // The bill request copies the dates and ids into a bill object and uses
                        // "0" for ref and "2" for op.
                        BO.LT_Bill_BO bill = new BO.LT_Bill_BO();
                        bill._frd = fr_date;
                        bill._tod = to_date;
                        bill._dept = "0";
                        bill._loc = "0";
                        bill._suid = _user._id;
                        bill._uid = _me._uid.ToString();
                        bill._cc = _me._cc.ToString();
                        bill._ref = "0";
                        bill._op = "2";
                        _list_bill = await new LT_WebService_Access().Get_Lt_Bill_Info(bill);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_bill != null)
                              {
                                 adapter_bill = new LT_Adapter_Listview_Bill(this, Resource.Layout.LT_Adapter_Listview_Bill, _list_bill, 2);
                                 lv_curr_user.Adapter = adapter_bill;
                              }
                              else
                              {
                                 // The message appears only for a null result; an empty list binds
                                 // an empty adapter with no message.
                                 new MyMessageForm().Information_Message_Toast(this, "No record found.");
                              }
                           }
                           catch (Exception ex)
                           {
                           }
                           return;
                        });

                     }
                     else if (_option == MyEnum.LT_Activity_Options.leave_report.ToString())
                     {
                        BO.Leave_BO leave = new BO.Leave_BO();
                        leave._fr_date = fr_date;
                        leave._to_date = to_date;
                        leave._dpt = "0";
                        leave._loc = "0";
                        leave._suid = _user._id;
                        leave._uid = _me._uid.ToString();
                        leave._cc = _me._cc.ToString();
                        leave._ref = "0";
                        leave._op = "2";
                        _list_leave = await new LT_WebService_Access().Get_LT_Leave_Info(leave);

                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_leave != null)
                              {
                                 // The leave adapter is given 1 as its last argument, where most
                                 // branches pass 2.
                                 adapter_leave = new Adapter_Listview_Leave(this, Resource.Layout.LT_Adapter_Listview_Leave, _list_leave, 1);
                                 lv_curr_user.Adapter = adapter_leave;
                              }
                              // Unlike the other branches, the leave branch shows "No record
                              // found." when the returned list is empty.
                              if (_list_leave.Count == 0)
                              {
                                 new MyMessageForm().Information_Message_Toast(this, "No record found.");
                              }
                           }
                           catch (Exception ex)
                           {
                           }
                           return;
                        });

                     }
                     else if (_option == MyEnum.LT_Activity_Options.task_repot.ToString())
                     {
                        // This change affects only this branch, since only one branch runs per
                        // load.
                        bo._option =3;
                        _list_task = await new LT_WebService_Access().Get_Lt_Task_Feedback_View_Info(bo);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_task != null)
                              {
                                 adapter_task = new LT_Adapter_Listview_Task_Feedback(this, Resource.Layout.LT_Adapter_Listview_Task_Feedback, _list_task, 2);
                                 lv_curr_user.Adapter = adapter_task;

                              }
                              else
                              {
                                 new MyMessageForm().Information_Message_Toast(this, "No record found.");
                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });
                     }
                     else if (_option == MyEnum.LT_Activity_Options.task_report_own.ToString())
                     {
                        // The own-task request reuses bo unchanged, with option 1.
                        _list_task_own = await new LT_WebService_Access().Get_Lt_Task_Own_Info(bo);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_task_own != null)
                              {
                                 adapter_task_own = new LT_Adapter_Listview_Task_Assign_Search(this, Resource.Layout.LT_Adapter_Listview_Task_Assign_Report, _list_task_own, 2);
                                 lv_curr_user.Adapter = adapter_task_own;

                              }
                              else
                              {
                                 new MyMessageForm().Information_Message_Toast(this, "No record found.");
                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });
                     }
                     else if (_option == MyEnum.LT_Activity_Options.visit_report.ToString())
                     {
                        // Visit and collection use the same service and the same list field; the
                        // visit request sends op "2" and the collection request sends op "4".
                        BO.LT_Visit_BO visit = new BO.LT_Visit_BO();
                        visit._frd = fr_date;
                        visit._tod = to_date;
                        visit._dept = "0";
                        visit._loc = "0";
                        visit._suid = _user._id;
                        visit._uid = _me._uid.ToString();
                        visit._cc = _me._cc.ToString();
                        visit._ref = "0";
                        visit._op = "2";
                        _list_customer_visit = await new LT_WebService_Access().Get_Lt_Customer_Visit_Info(visit);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_customer_visit != null)
                              {
                                 adapter_customer_visit = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.LT_Adapter_Listview_Customer_Visit, _list_customer_visit, 2);
                                 lv_curr_user.Adapter = adapter_customer_visit;
                                 // The map button row appears only once visit data has been bound,
                                 // so Btn_View_Click is reachable only after a load has returned a
                                 // non-null list.
                                 lout_view.Visibility = ViewStates.Visible;
                              }
                              else
                              {
                                 new MyMessageForm().Information_Message_Toast(this, "No record found.");
                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });
                     }
                     else if (_option == MyEnum.LT_Activity_Options.collection_report.ToString())
                     {
                        BO.LT_Visit_BO visit = new BO.LT_Visit_BO();
                        visit._frd = fr_date;
                        visit._tod = to_date;
                        visit._dept = "0";
                        visit._loc = "0";
                        visit._suid = _user._id;
                        visit._uid = _me._uid.ToString();
                        visit._cc = _me._cc.ToString();
                        visit._ref = "0";
                        // With op "4", the same customer visit service fills _list_customer_visit
                        // for collection_report, so row clicks and the map button act on this list
                        // too.
                        visit._op = "4";
                        _list_customer_visit = await new LT_WebService_Access().Get_Lt_Customer_Visit_Info(visit);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_customer_visit != null)
                              {
                                 adapter_customer_visit = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.LT_Adapter_Listview_Customer_Visit, _list_customer_visit, 2);
                                 lv_curr_user.Adapter = adapter_customer_visit;
                                 lout_view.Visibility = ViewStates.Visible;
                              }
                              else
                              {
                                 new MyMessageForm().Information_Message_Toast(this, "No record found.");
                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });
                     }
                     else if (_option == MyEnum.LT_Activity_Options.tour_report.ToString())
                     {
                        // The tour request follows the same pattern as the bill request, with ref
                        // "0" and op "2".
                        BO.LT_Tour_BO tour = new BO.LT_Tour_BO();
                        tour._frd = fr_date;
                        tour._tod = to_date;
                        tour._dept = "0";
                        tour._loc = "0";
                        tour._suid = _user._id;
                        tour._uid = _me._uid.ToString();
                        tour._cc = _me._cc.ToString();
                        tour._ref = "0";
                        tour._op = "2";
                        _list_tour = await new LT_WebService_Access().Get_Lt_Tour_Info(tour);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_tour != null)
                              {
                                 adapter_tour = new LT_Adapter_Listview_Tour(this, Resource.Layout.LT_Adapter_Listview_Tour, _list_tour, 2);
                                 lv_curr_user.Adapter = adapter_tour;
                              }
                              else
                              {
                                 new MyMessageForm().Information_Message_Toast(this, "No record found.");
                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });
                     }
                     else if (_option == MyEnum.LT_Activity_Options.vehicle_report.ToString())
                     {
                        // The vehicle request also sets _type to "0" and uses op "4"; its adapter
                        // gets 1 as its last argument.
                        BO.LT_Vehicle_BO vehicles = new BO.LT_Vehicle_BO();
                        vehicles._frd = fr_date;
                        vehicles._tod = to_date;
                        vehicles._dept = "0";
                        vehicles._loc = "0";
                        vehicles._suid = _user._id;
                        vehicles._uid = _me._uid.ToString();
                        vehicles._cc = _me._cc.ToString();
                        vehicles._ref = "0";
                        vehicles._type = "0";
                        vehicles._op = "4";
                        _list_vehicle = await new LT_WebService_Access().Get_Lt_Vehicle_Info(vehicles);
                        RunOnUiThread(
                        () =>
                        {
                           try
                           {
                              if (_list_vehicle != null)
                              {
                                 adapter_vehicle = new LT_Adapter_Listview_Vehicle(this, Resource.Layout.LT_Adapter_Listview_Vehicle, _list_vehicle, 1);
                                 lv_curr_user.Adapter = adapter_vehicle;
                              }
                              else
                              {
                                 new MyMessageForm().Information_Message_Toast(this, "No record found.");
                              }
                           }
                           catch (Exception ex)
                           {

                           }
                           return;
                        });

                     }
                     // This runs for every option, including unmatched ones, and is queued after
                     // the branch's own UI update because both are posted from this thread in
                     // order.
                     RunOnUiThread(
                     () =>
                     {
                        try
                        {
                           lv_curr_user.NestedScrollingEnabled = true;
                        }
                        catch (Exception ex) { }
                     });
                  }
                  catch (Exception ex) { }
                  // This is reached after the branch finishes or after an exception in it is
                  // caught, so the dialog is dismissed either way; for an unmatched option it is
                  // dismissed at once.
                  prodialog.Dismiss();
               })).Start();
            }
            catch (Exception ex) { }


         }
         catch (Exception ex)
         { }
      }
   }
}
