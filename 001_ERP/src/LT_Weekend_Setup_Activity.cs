/*
 * Lets the user mark which named days count as weekend for their company and save that choice.
 * Populate_ListView fetches the weekend entries with operation 3 on a background thread and binds
 * them to the list. The header button opens a Yes/No dialog, and Yes runs Set_Weekend_Information,
 * which builds the request through Get_User_Object and Get_Xml_String and sends it with operation
 * 1 on a background thread. The save reads _isweekend from the same list_user objects that were
 * handed to the adapter.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO; 
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization; 
using System.Data;
using System.Threading.Tasks;

namespace ERP
{

    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Weekend_Setup_Activity : Activity
    {

        /// <summary>
        /// Signed-in user's record, loaded in FindViews; its _cc and _uid fill both the load and
        /// the save requests.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        private ListView lv_user;
        private LT_Adapter_Weekend adapter_listview;
        /// <summary>
        /// Set by Populate_ListView from the service; it stays null until the load finishes, and
        /// the save reads its flags.
        /// </summary>
        private List<LT_Weekend_BO> list_user;
        private Android.Widget.Button btn_send;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(ERP.Resource.Layout.lt_weekend_setup_main);

            FindViews();
            Initial_View();
            HandleEvents();
        }
         
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                TextView tv_title = FindViewById<TextView>(ERP.Resource.Id.mainTitle);
                tv_title.Text = "Weekend Setup";

                MyCommon_BLL _myCommon_BLL = new MyCommon_BLL();
                _myCommon_BLL.Set_Login_User_Image(FindViewById<ImageView>(ERP.Resource.Id.imgHomePage));

                lv_user = FindViewById<ListView>(ERP.Resource.Id.lv_user);
                btn_send = FindViewById<Button>(ERP.Resource.Id.btn_header_image);

                // The header image button serves as this screen's save button, so it is made
                // visible here.
                btn_send.Visibility = Android.Views.ViewStates.Visible;

                RelativeLayout rel_header = FindViewById<RelativeLayout>(ERP.Resource.Id.relativeLayout_Header);
                rel_header.RequestFocus();

                try
                {
                    new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(ERP.Resource.Id.actionbarLayout));
                    new CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(ERP.Resource.Id.mainTitle).Text);
                }
                catch (Exception ex)
                {
                }

            }
            catch (Exception ex)
            {
            }
        }

        private void Initial_View()
        {
            try
            {
                Populate_ListView();
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }
         
        private async void Set_Weekend_Information()
        {
            Result_BO rbo = new Result_BO(); ;

            try
            {
                rbo = new Result_BO();
                LT_Weekend_BO bo = new LT_Weekend_BO();
                bo = Get_User_Object();
                // Operation 1 means save; Get_User_Object already sets it, and this sets it again.
                bo._op = 1;


                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                // The web service call runs on a new thread, and the success or failure message is
                // shown through RunOnUiThread with the service's own text.
                try { prodialog.Show(); new Thread(async () => {

                    try
                    {
                        rbo = await new LT_WebService_Access().Set_LT_Weekend_Info(bo); //Call webservice
                        if (rbo._Result)
                        {
                            RunOnUiThread(() => { new MyMessageForm().Succesfull_Message(this, rbo._Message); });
                        }
                        else
                        {

                            RunOnUiThread(() => { new MyMessageForm().Information_Message(this, rbo._Message); });
                        }

                    }
                    catch (Exception ex)
                    {

                    }

                    // Reached after the call whether it succeeded or threw, so the progress dialog
                    // closes either way.
                    prodialog.Dismiss();
                }).Start(); } catch { }


            }
            catch (Exception ex)
            {
            }


        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                // Builds the dialog from a custom two-button layout, so its buttons and texts come
                // from the inflated view rather than from the builder.
                View layout = LayoutInflater.Inflate(Resource.Layout.customdialog_twobutton, null);

                Android.Widget.Button btn_positive = layout.FindViewById<Android.Widget.Button>(Resource.Id.btn_yes);
                Android.Widget.Button btn_negative = layout.FindViewById<Android.Widget.Button>(Resource.Id.btn_no);
                TextView tv_title = layout.FindViewById<TextView>(Resource.Id.mainTitle);
                TextView tv_body = layout.FindViewById<TextView>(Resource.Id.body_text);

                tv_title.Text = "Save Info";
                tv_body.Text = "Do you want to save ?";

                builder.SetView(layout);
                AlertDialog ad = builder.Create();
                ad.Show();

                // The connection check runs after the dialog is shown; with no connection it shows
                // a message and returns before the buttons get handlers.
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }
                // Only Yes starts the save, after closing the dialog.
                btn_positive.Click += delegate
                {
                    ad.Dismiss();

                    Set_Weekend_Information();

                };
                btn_negative.Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
            return;
        }

     
        /// <summary>
        /// Fills the save request with the company code, the user id as text, operation 1 and the
        /// XML of the chosen days; if building the XML throws, the object comes back without it.
        /// </summary>
        private LT_Weekend_BO Get_User_Object()
        {
            LT_Weekend_BO bo = new LT_Weekend_BO();
            try
            {
                bo._c_code = _me._cc;
                bo._entry_by = _me._uid.ToString();
                bo._op = 1;
                bo._xml_str = Get_Xml_String();
            }
            catch (Exception ex)
            {
            }

            return bo;
        }

        /// <summary>
        /// Turns every entry flagged as weekend into one row of a one-column "Weekend" table and
        /// serializes it through Get_XmlString_From_DataTable. Example: if only two entries are
        /// flagged, the table has two rows holding those two _name values in list order.
        /// </summary>
        private string Get_Xml_String()
        {

            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Weekend"));

            int i = 0;

            foreach (LT_Weekend_BO wbo in list_user)
            {
                if (wbo._isweekend==true)
                {
                    // The row is added with the value 1 and then overwritten with the day name; i
                    // tracks the new row's index, since unflagged entries add no row.
                    dt.Rows.Add(1);
                    dt.Rows[i]["Weekend"] = wbo._name;
                    i = i + 1;
                }
            }
             

            MyCommon_BLL myCommon = new MyCommon_BLL();
            string _xml_string = myCommon.Get_XmlString_From_DataTable(dt);

            return _xml_string;
        }

        /// <summary>
        /// Returns as soon as the worker thread starts, so Initial_View does not wait for the data.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                    try {
                    prodialog.Show(); new Thread(async () => {

                        try
                        {
                            LT_Weekend_BO bo = new LT_Weekend_BO();
                            bo._c_code = _me._cc.ToString();
                           // Operation 3 loads the company's weekend entries, keyed by company
                           // code only.
                           bo._op = 3;

                         list_user = await new LT_WebService_Access().Get_LT_Weekend_Info(bo); //Call webservice

                            RunOnUiThread(() => {
                                try
                                {
                                    if (list_user!=null)
                                    {
                                        // A null result leaves the list without an adapter; the
                                        // final argument 3 is passed to the adapter as is.
                                        adapter_listview = new LT_Adapter_Weekend(this, Resource.Layout.lt_weekend_list_item, list_user,3);
                                        lv_user.Adapter = adapter_listview;
                                    }
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch
                                {
                                }
                            });


                        }
                        catch
                        { }

                        prodialog.Dismiss();
                    }).Start();  } catch{ }
            }
            catch (Exception ex)
            {
            }
        }

    }
}
