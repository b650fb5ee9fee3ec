/*
 * Runs the Android screen where a salesman records, edits, deletes or views one customer visit,
 * then sends it to a web service. OnCreate inflates the layout, binds controls and loads the
 * user's own record in FindViews, wires handlers, then fills the form from the launching intent. A
 * customer comes from the customer search (request 1) and an existing visit from the visit search
 * (request 3), both through OnActivityResult. The GPS button and Send each run their slow work on
 * a new thread and post results back with RunOnUiThread. The handlers share _me, _clist (the
 * selected customer, zero or one entry), _list_yesno and the photo rotation.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using ERP;
using FFImageLoading.Views;
using BO;
using System.Globalization;
using LT_Common_Access = ERP;
using LT_Access_UI = ERP;
using BlackAndWhite_Database_HH = ERP;
using LT_Common_Class = ERP;

namespace ERP
{
    /// <summary>
    /// Listing ScreenSize and Orientation in ConfigurationChanges makes Android hand these changes
    /// to the running activity instead of recreating it, so the form's contents and fields survive
    /// a rotation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]

    public class LT_Customer_Visit_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Initialize Variable and Object

        /// <summary>
        /// Rebuilt whenever a customer is chosen, a visit is loaded or the form is cleared, and
        /// each time it wraps the current _clist.
        /// </summary>
        LT_Adapter_Listview_Customer_Short adapter_customer_lv;

        EditText et_desc, et_location, et_feedback, et_lat, et_lng, et_distance, et_amount;
        TextView tv_fol_date, lb_fol_date, tv_ref_no;
        Spinner spinner_followup;

        Button btn_add, btn_loc, btn_edit, btn_send, btn_delete, btn_undo;
        ListView lv_customer;

        /// <summary>
        /// Replaced in FindViews by the user's own row from the local database. Supplies the uid,
        /// the company code, the login date that is the default follow-up date, the allowed visit
        /// distance and the _visit_image flag: "0" hides ll_duplicate, and "1" makes a photo
        /// mandatory on send.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        /// <summary>
        /// Filled by the GPS button's background thread and read back on the UI thread.
        /// </summary>
        BO.LT_Location_BO _current_location = new BO.LT_Location_BO();

        /// <summary>
        /// Follow-up options read by spinner position, so they must be in the same order as the
        /// spinner's items. Code "1" requires a follow-up date, and code "0" hides the date
        /// controls.
        /// </summary>
        List<BO.Master_BO> _list_yesno = new List<BO.Master_BO>();
        /// <summary>
        /// Every assignment creates either an empty list or a list with exactly one customer, so
        /// index 0 is the visit's customer once Count is above zero.
        /// </summary>
        List<BO.LT_Customer_View_BO> _clist = new List<BO.LT_Customer_View_BO>();

        /// <summary>
        /// Option records which date field the open picker belongs to, because the OnDateSet
        /// callback gets no other hint.
        /// </summary>
        DatePickerFragment dialog;
        int Option;

        string _ref_no = "";
        /// <summary>
        /// Launch mode read from the intent's "option" extra, with 0 when the extra is absent. Both
        /// OnCreate and Initial_View read it.
        /// </summary>
        int _option;

        #endregion
        #region Initialization Method

        /// <summary>
        /// Order matters here: FindViews must bind every control before HandleEvents attaches
        /// handlers, and Initial_View needs the bound spinner and date field.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();
            // The layout has to be set before any FindViewById call in FindViews.
            SetContentView(Resource.Layout.LT_Customer_Visit_Layout);
            FindViews();
            HandleEvents();
            Initial_View();

            #region Intent
            // A missing or malformed JSON extra throws, and the exception is swallowed, which
            // leaves the cleared form from FindViews in place.
            try
            {
                _option = Intent.GetIntExtra("option", 0);

                // When the screen opens from the call list, the customer arrives as JSON in
                // "LT_Customer_BO" and becomes the only entry in _clist.
                if (_option == (int)MyEnum.LT_Customer_Option.Visit_Entry_From_Call_List_View)
                {
                    BO.LT_Customer_View_BO _cbo = new BO.LT_Customer_View_BO();

                    _cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Customer_View_BO>(Intent.GetStringExtra("LT_Customer_BO"));

                    _clist = new List<BO.LT_Customer_View_BO>();
                    _clist.Add(_cbo);
                    if (_clist != null)
                    {
                        adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_View_Item, _clist, (int)MyEnum.Method.Get_Customer_Level_01_Info_By_Salesman.This_Day_Route);

                        try
                        {
                            // Distance from the customer to the phone's coordinates, in the unit
                            // selected by 'K', which the send check reports as KM.
                            // InvariantCulture makes "23.5" parse with a dot on any device locale.
                            // If either coordinate is empty or unparsable, the parse throws and
                            // the field keeps its previous text.
                            et_distance.Text = new GoogleMap_Utility().distance(Double.Parse(_cbo._lat, CultureInfo.InvariantCulture), Double.Parse(_cbo._lng, CultureInfo.InvariantCulture), Double.Parse(et_lat.Text.Trim(), CultureInfo.InvariantCulture), Double.Parse(et_lng.Text.Trim(), CultureInfo.InvariantCulture), 'K').ToString();
                        }
                        catch (Exception) { }

                    }
                    // Edit, undo and send are shown for a new entry. Delete stays hidden, as
                    // Initialize_Button left it.
                    lv_customer.Adapter = adapter_customer_lv;
                    btn_edit.Visibility = ViewStates.Visible;
                    btn_undo.Visibility = ViewStates.Visible;
                    btn_send.Visibility = ViewStates.Visible;
                    lv_customer.NestedScrollingEnabled = true;
                }
            }
            catch (Exception) { }

           
            #endregion
        }

        /// <summary>
        /// Besides binding controls, this loads _me and finally calls Initialize_Button. That call
        /// clears the form through clear_form, which uses img_view, so the image controls must be
        /// bound before it.
        /// </summary>
        private void FindViews()
        {
            _me = new ERP.DataBase().LT_User_Own_Info_Select();

            // The user's _visit_image flag "0" removes the ll_duplicate layout from the screen.
            if (_me._visit_image=="0")
            {
                FindViewById<LinearLayout>(Resource.Id.ll_duplicate).Visibility = ViewStates.Gone;
            }

            FindViewById<TextView>(Resource.Id.tv_display_title).Text = "CUSTOMER VISIT";

            new LT_Common_Access.MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_login_pic));

            et_lat = FindViewById<EditText>(Resource.Id.AddCallPlan_et_lat);
            et_lng = FindViewById<EditText>(Resource.Id.AddCallPlan_et_lng);
            et_desc = FindViewById<EditText>(Resource.Id.AddCallPlan_et_customer_desc);
            et_feedback = FindViewById<EditText>(Resource.Id.AddCallPlan_et_customer_feedbck);
            et_location = FindViewById<EditText>(Resource.Id.AddCallPlan_et_customer_loc);
            et_distance = FindViewById<EditText>(Resource.Id.AddCallPlan_et_distance);
            et_amount = FindViewById<EditText>(Resource.Id.AddCallPlan_et_amount);

            tv_ref_no = FindViewById<TextView>(Resource.Id.AddCallPlan_tv_ref);
            lv_customer = FindViewById<ListView>(Resource.Id.AddCallPlan_lv_customer);

            spinner_followup = FindViewById<Spinner>(Resource.Id.AddCallPlan_spinner_followup);

            tv_fol_date = FindViewById<TextView>(Resource.Id.AddCallPlan_tv_fol_date);
            lb_fol_date = FindViewById<TextView>(Resource.Id.txt_btn_folloup);

            btn_add = FindViewById<Button>(Resource.Id.AddCallPlan_btn_add);
            btn_loc = FindViewById<Button>(Resource.Id.AddCallPlan_btn_loc);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_cancel);
            btn_rotate = FindViewById<Button>(Resource.Id.btn_Image_Rotate);


            img_view = FindViewById<ImageViewAsync>(Resource.Id.img_visit_pic);
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_Take_Photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_Clear_Photo);

            // Sets the default button set (undo, edit and send visible, delete hidden) and empties
            // every field.
            Initialize_Button();

            //Not to show keyboard to open automatically
            FindViewById<RelativeLayout>(Resource.Id.AddCallPlan_main).RequestFocus();

            try
            {
                //Theme
                new LT_Common_Access.MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.View_ActionBar_LinearLayout));

                //转换为title大小写
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                string strTitleText = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_display_title).Text);
            }
            catch (Exception) { }

        }

        /// <summary>
        /// The follow-up date text itself acts as the date button, tagging the picker with the
        /// FollowUp option.
        /// </summary>
        private void HandleEvents()//连接到按钮
        {
            tv_fol_date.Click += (a, c) => { ShowDatePickerDialog(tv_fol_date, (int)MyEnum.DialogDate.FollowUp); };

            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
            btn_add.Click += Btn_add_Click;

            btn_loc.Click += btn_location_Click;
            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;
            btn_rotate.Click += btn_rotate_Click;
            //1 Spinner

            spinner_followup.ItemSelected += Spinner_Followup_ItemSelected;
        }

        /// <summary>
        /// Prepares the follow-up controls and, in the view-only launch mode, shows a stored visit
        /// with every action button hidden so it cannot be changed.
        /// </summary>
        private void Initial_View()
        {
            try
            {

                tv_fol_date.Text = _me._login_date;
                // Field copy of the yes/no list, used by position in Populate_Visit_Info and
                // Set_LT_Customer_Visit_Ins_Upd_Del.
                _list_yesno = new BlackAndWhite_Database_HH.TempDatabase_Update().Get_YES_NO_List();
                new LT_Access_UI.LT_Load_Spinner().Load_YES_NO(this, spinner_followup);

                //第一次没导航，没显示
                Load_Followup();

                //导航，有的话就跳转页面初始化
                _option = Intent.GetIntExtra("option", 0);

                // View mode expects the visit as JSON in "LT_Visit_BO".
                if (_option == (int)MyEnum.LT_Customer_Option.Visit_View)
                {
                    BO.LT_Visit_BO _vbo = new BO.LT_Visit_BO();
                    _vbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Visit_BO>(Intent.GetStringExtra("LT_Visit_BO"));

                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;
                    Populate_Visit_Info(_vbo);
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region Date Picker(日期选择器)
        //点击时弹出datepickerdialog函数
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            //1 检查文本内容，空的话直接当前日期

            if (tv_control.Text == "")
            {
                // An empty field opens the picker on today's date.
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else//非空的话
            {
                // Otherwise the picker opens on the date already shown. Convert.ToDateTime parses
                // it with the current culture, for example a yyyy-MM-dd value written by
                // UpdateDisplay.
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Stored before showing so UpdateDisplay knows the target field when the user
            // confirms.
            Option = local_option;

            dialog.Show(FragmentManager, null);
        }
        //点击OK时的接口方法
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based, so monthOfYear 0 becomes month 1 (January).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)//赋值
        {
            // Both paths write the follow-up date in yyyy-MM-dd form, which DateTime.Parse reads
            // back in the send-time date check.
            if (Option == (int)MyEnum.DialogDate.FollowUp)
            {
                tv_fol_date.Text = selectedDate.ToString("yyyy-MM-dd");
                return;
            }

            tv_fol_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }

        #endregion

        #region Event Handling搜索按钮功能
        /// <summary>
        /// Opens the customer search with the string extra "option" = "1". Request code 1 is
        /// matched in OnActivityResult to take the chosen customer.
        /// </summary>
        private void Btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Customer_Search_View_Activity));
                intent.PutExtra("option", "1");
                StartActivityForResult(intent, 1);
            }
            catch
            {
              
            }
        }

        /// <summary>
        /// Refuses to send when the measured distance exceeds the user's allowed _visit_distance.
        /// For example, an allowed "0.5" and a measured "1.2" show the message and stop. Otherwise
        /// it asks for confirmation before saving.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                if (new LT_Common_Access.MyCommon_BLL().Convert_Double_Value(et_distance.Text) > new LT_Common_Access.MyCommon_BLL().Convert_Double_Value(_me._visit_distance))
                {

                    new LT_Common_Access.MyMessageForm().Information_Message(this, "You are able to customer visit entry within " + _me._visit_distance + " KM. But your visit distance is : " + et_distance.Text.Trim() + " KM. So, you cannot send visit entry from far distance.");
                    return;

                }

                //弹出框保存
                AlertDialog ad = new LT_Common_Access.MyMessageForm().PopUp_YesNo(this, "Save Info", "Do you want to send ?").Create();
                // The Yes and No buttons are looked up on the dialog after Show, once its views
                // exist.
                ad.Show();

                //根据弹出框的yes的id

                ad.FindViewById<Button>(Resource.Id.Yes).Click += (a, c) =>
                {
                    ad.Dismiss();
                    //判断是修改还是插入
                    int Option = 1; //Insert
                    // A reference number appears only after an existing visit is loaded, so its
                    // presence switches the operation from insert (1) to edit (2). This local
                    // Option hides the date-picker field of the same name.
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        Option = 2; // Edit
                    }
                    Set_LT_Customer_Visit_Ins_Upd_Del(Option);
                };

                ad.FindViewById<Button>(Resource.Id.No).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Delete is reachable only after a visit has been loaded through the edit search, which is
        /// when the delete button becomes visible.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                //弹出框删除
                AlertDialog ad = new LT_Common_Access.MyMessageForm().PopUp_YesNo(this, "Delete Info", "Do you want to delete ?").Create();
                ad.Show();

                //根据弹出框的yes的id

                ad.FindViewById<Button>(Resource.Id.Yes).Click += (a, c) =>
                {
                    ad.Dismiss();

                    // Set_LT_Customer_Visit_Ins_Upd_Del skips image capture when its Option equals
                    // MyEnum.Operation_Type.Delete.
                    Set_LT_Customer_Visit_Ins_Upd_Del(3);//三 为 删除
                };

                ad.FindViewById<Button>(Resource.Id.No).Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Searches the current user's visits limited to the login date, since fr_date and to_date
        /// are both that date. Request code 3 brings back the chosen visit.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO _bo = new BO.LT_User_BO();
                _bo._id = _me._uid;

                Intent intent = new Intent(this, typeof(LT_Customer_Visit_Search_Activity));
                intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_bo));
                intent.PutExtra("option", (int)MyEnum.LT_Customer_Option.Visit_Search_From_Call_List);
                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);

                StartActivityForResult(intent, 3);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Discards the current entry and returns to the default new-entry state.
        /// </summary>
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }

        #endregion

        #region Activity Result  

        /// <summary>
        /// Only Ok results for request codes 1 and 3 are handled. Cancelled results, and the
        /// possibly null data that comes with them, are ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // A chosen customer replaces any earlier one, and the distance is recomputed
                // against whatever coordinates GPS has already filled in.
                if ((requestCode == 1) && (resultCode == Result.Ok))
                {
                    BO.LT_Customer_View_BO _cbo = new BO.LT_Customer_View_BO();

                    _cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Customer_View_BO>(data.GetStringExtra("LT_Customer_BO"));

                    _clist = new List<BO.LT_Customer_View_BO>();
                    _clist.Add(_cbo);

                    if (_clist != null)
                    {
                        adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_View_Item, _clist, (int)MyEnum.Method.Get_Customer_Level_01_Info_By_Salesman.This_Day_Route);

                        try
                        {
                            et_distance.Text = new GoogleMap_Utility().distance(Double.Parse(_cbo._lat, CultureInfo.InvariantCulture), Double.Parse(_cbo._lng, CultureInfo.InvariantCulture), Double.Parse(et_lat.Text.Trim(), CultureInfo.InvariantCulture), Double.Parse(et_lng.Text.Trim(), CultureInfo.InvariantCulture), 'K').ToString();
                        }
                        catch (Exception) { }

                    }
                    lv_customer.Adapter = adapter_customer_lv;
                    lv_customer.NestedScrollingEnabled = true;
                }
                else if ((requestCode == 3) && (resultCode == Result.Ok))
                {
                    // Clears the form first so no field from a previous entry survives. Delete and
                    // undo are then shown alongside the edit and send buttons that
                    // Initialize_Button leaves visible.
                    Initialize_Button();

                    BO.LT_Visit_BO _vbo = new BO.LT_Visit_BO();
                    _vbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Visit_BO>(data.GetStringExtra("LT_Visit_BO"));

                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;
                    Populate_Visit_Info(_vbo);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each selection change shows or hides the follow-up date.
        /// </summary>
        private void Spinner_Followup_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Followup();
        }

        #endregion

        #region Image Related

        ImageViewAsync img_view;
        Button btn_take_photo, btn_clear_photo, btn_rotate;

        /// <summary>
        /// Capture and display are handled entirely by ImageHelper on img_view.
        /// </summary>
        async void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                new LT_Common_Access.ImageHelper().Image_Take_From_Camera(this, img_view);
            }
            catch (Exception) { }

        }

        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                new LT_Access_UI.ImageHelper().Clear_ImageView(img_view);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// i counts rotate taps and rotation = i * 90, growing without limit. Five taps give 450,
        /// which looks the same as 90. clear_form resets neither value, and rotation is passed to
        /// the image capture at send time.
        /// </summary>
        int i = 0;
        int rotation;
        async void btn_rotate_Click(object sender, EventArgs e)
        {
            try
            {
                i =i+1;

                rotation = i*90;
                img_view.Rotation = rotation;//每点一次旋转90度，再点一次180度，再点 270 度，再点 360 度
            }
            catch (Exception) { }
        }
        #endregion

        #region Mehtod
        /// <summary>
        /// Fills the whole form from a stored visit and rebuilds _clist from the visit's customer
        /// fields so that send and distance have a customer. The image is loaded in a separate try
        /// so an image failure does not undo the form.
        /// </summary>
        private void Populate_Visit_Info(BO.LT_Visit_BO _cbo)
        {
            //1 视问界面上半面

            try
            {
                tv_ref_no.Text = _cbo._ref;
                et_desc.Text = _cbo._desc;
                et_feedback.Text = _cbo._fed;
                et_location.Text = _cbo._add;
                tv_fol_date.Text = _cbo._fdt;
                et_lat.Text = _cbo._lat;
                et_lng.Text = _cbo._lng;
                et_distance.Text = _cbo._dist;
                et_amount.Text = _cbo._amt;

                //1 视问界面下半面
                for (int i = 0; i < _list_yesno.Count; i++)
                {
                    if (_cbo._fol.Equals(_list_yesno[i]._Code))
                    {
                        spinner_followup.SetSelection(i);
                        break;
                    }

                }
                Load_Followup();

                _clist = new List<BO.LT_Customer_View_BO>();
                BO.LT_Customer_View_BO _cob = new BO.LT_Customer_View_BO();
                _cob._cid = _cbo._cid;
                _cob._cnm = _cbo._cnm;
                // The customer's address is taken from the visit's recorded address, the same text
                // placed in et_location.
                _cob._cad = _cbo._add;
                _cob._lnm = _cbo._lnm;
                _cob._lat = _cbo._lat;
                _cob._lng = _cbo._lng;
                _clist.Add(_cob);
                if (_clist != null)
                {
                    adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_View_Item, _clist, (int)MyEnum.Method.Get_Customer_Level_01_Info_By_Salesman.This_Day_Route);

                }
                lv_customer.Adapter = adapter_customer_lv;
                lv_customer.NestedScrollingEnabled = true;
            }
            catch (Exception) { }

            try
            {
                // The image URL is derived from the reference number. The view is cleared first so
                // a previous visit's photo does not linger when this visit has none.
                string URL = new LT_Common_Access.MyCommon_BLL().Get_Customer_Visit_Image_URL(_cbo._ref);

                new LT_Access_UI.ImageHelper().Clear_ImageView(img_view);

                if (new LT_Common_Access.MyCommon_BLL().Is_URL_Exists(URL))
                {
                    img_view.Visibility = ViewStates.Visible;
                    new LT_Access_UI.ImageHelper().Set_Image_FromUrl_Async(URL, img_view);

                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Re-reads the yes/no list into a local that hides the field, then hides the date label
        /// and field when the selected code is "0". With no selection the position is -1, the index
        /// throws, and visibility stays unchanged.
        /// </summary>
        private void Load_Followup()
        {
            try
            {
                List<BO.Master_BO> _list_yesno = new BlackAndWhite_Database_HH.TempDatabase_Update().Get_YES_NO_List();
                if (_list_yesno[spinner_followup.SelectedItemPosition]._Code == "0")
                {
                    lb_fol_date.Visibility = ViewStates.Gone;
                    tv_fol_date.Visibility = ViewStates.Gone;
                }
                else
                {
                    lb_fol_date.Visibility = ViewStates.Visible;
                    tv_fol_date.Visibility = ViewStates.Visible;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resets the form to a new entry: the follow-up date becomes the login date, distance and
        /// amount become "0.0", and _clist is emptied with a fresh empty adapter, so Send refuses
        /// until a customer is added.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_fol_date.Text = _me._login_date;
                et_desc.Text = "";
                et_feedback.Text = "";
                et_location.Text = "";
                et_lat.Text = "";
                et_lng.Text = "";
                tv_ref_no.Text = "";
                et_distance.Text = "0.0";
                et_amount.Text = "0.0";

                new LT_Access_UI.ImageHelper().Clear_ImageView(img_view);

                lv_customer.Adapter = null;

                et_desc.Enabled = true;

                _clist = new List<BO.LT_Customer_View_BO>();

                adapter_customer_lv = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_View_Item, _clist, (int)MyEnum.Method.Get_Customer_Level_01_Info_By_Salesman.This_Day_Route);
                lv_customer.Adapter = adapter_customer_lv;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Validation runs in this order: a customer is present, a GPS location for new visits, a
        /// follow-up date when follow-up is "1", a follow-up date not before the login date, and a
        /// photo unless deleting. Any failure shows a message and stops before anything is sent.
        /// The request then goes out on a background thread.
        /// </summary>
        private async void Set_LT_Customer_Visit_Ins_Upd_Del(int Option)
        {
            try
            {
                if (_clist.Count == 0)
                {
                    new LT_Common_Access.MyMessageForm().Information_Message(this, "Please add customer for visit.");
                    return;

                }
                else if ((et_location.Text.Trim().Length == 0) && tv_ref_no.Text == "")
                {
                    new LT_Common_Access.MyMessageForm().Information_Message(this, "Please add GPS location by clicking GPS button.");
                    return;
                }
                else if ((_list_yesno[spinner_followup.SelectedItemPosition]._Code == "1") && (tv_fol_date.Text.Trim() == ""))
                {
                    new LT_Common_Access.MyMessageForm().Information_Message(this, "Please enter follow up date.");
                    return;
                }

                BO.LT_Visit_BO _bo = new BO.LT_Visit_BO();

                _bo._ref = tv_ref_no.Text.Trim();
                _bo._desc = et_desc.Text.Trim();
                _bo._fol = _list_yesno[spinner_followup.SelectedItemPosition]._Code;
                // The text is used as the format string and contains no placeholders, so the
                // result is the trimmed date text unchanged.
                _bo._fdt = string.Format(tv_fol_date.Text.Trim(), "yyyy-MM-dd");

                // Safe to index because the first check rejected an empty _clist.
                _bo._cid = _clist[0]._cid;
                _bo._uid = _me._uid;

                _bo._cc = _me._cc.ToString();

                _bo._op = Option.ToString();

                _bo._fed = et_feedback.Text.Trim();
                _bo._add = et_location.Text.Trim();
                _bo._lat = et_lat.Text.Trim();
                _bo._lng = et_lng.Text.Trim();

                _bo._dist = et_distance.Text.Trim();
                _bo._amt = et_amount.Text.Trim();

                //3 date later chk
                if (_list_yesno[spinner_followup.SelectedItemPosition]._Code == "1" && tv_fol_date.Text.Trim() != "")
                {
                    // The login date minus the follow-up date in whole days. A login day of 10 and
                    // a follow-up day of 8 give 2, which is rejected. The same day gives 0, which
                    // is accepted.
                    DateTime d1 = DateTime.Parse(_me._login_date);
                    DateTime d2 = DateTime.Parse(_bo._fdt);

                    TimeSpan duration = d1.Subtract(d2);

                    int totaldays = duration.Days;

                    if (totaldays > 0)
                    {
                        new LT_Common_Access.MyMessageForm().Information_Message(this, "Follow up date cannot less than visit date. Please enter valid date.");
                        return;
                    }
                   
                }
              
                if (Option != (int)MyEnum.Operation_Type.Delete)
                {
                    // Image bytes are taken at Medium size and with the tapped rotation applied.
                    _bo._img_byte = new LT_Common_Access.ImageHelper().Get_ImageByte_From_ImageView(img_view,MyEnum.ImageSize.Medium.ToString(),rotation);
                    // Empty bytes are rejected only when the user's _visit_image flag is "1".
                    // Otherwise the visit is sent without a photo.
                    if (_bo._img_byte == null && _me._visit_image=="1")//1.codes方法先检查是否有图片
                    {
                        new LT_Common_Access.MyMessageForm().Information_Message(this, "No picture found. Please add visit image.");
                        return;
                    }
                }

                BO.Result_BO _rbo = new BO.Result_BO();

                ProgressDialog prodialog = new LT_Common_Access.MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                try
                {
                    prodialog.Show();


                    // The delegate is async, so the new thread runs only until the first
                    // incomplete await, and the rest continues on the thread pool. UI changes
                    // therefore go through RunOnUiThread.
                    new Thread(new ThreadStart(async delegate
                    {
                        try
                        {
                            // The address lookup is best effort. If it throws, _full_address stays
                            // unset and the visit is still sent.
                            try
                            {
                                BO.LT_Location_BO _lbo = new BO.LT_Location_BO();

                                _lbo._Proc_Option = 1;
                                _lbo._user_id = _me._uid;

                                List<BO.LT_Location_BO> _error = new List<BO.LT_Location_BO>();

                                _error.Add(_lbo);

                                // A one-item list carrying the user id and procedure option 1 is
                                // passed in, and its resolved full address is copied onto the
                                // visit.
                                _lbo = new GoogleMap_Utility().Get_Location_Object_For_WebService(_error);//传值List_data

                                _lbo._user_id = _me._uid;
                                _lbo._Proc_Option = 1;
                                _lbo._data_mode = "1";

                                _bo._full_address = _lbo._full_address;
                                _bo._data_mode = "1";

                            }
                            catch (Exception) { }

                            _rbo = await new LT_Common_Class.LT_WebService_Access().Set_LT_Customer_Visit_Ins_Upd_Del(_bo);

                            // On success the form resets for the next visit. On failure the
                            // server's message is shown and the entered data is kept for a retry.
                            if (_rbo._Result == true)
                            {
                                RunOnUiThread(() =>
                                {
                                    new LT_Common_Access.MyMessageForm().Succesfull_Message(this, _rbo._Message);

                                    Initialize_Button();
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new LT_Common_Access.MyMessageForm().Information_Message(this, _rbo._Message);
                                });
                            }

                        }
                        catch (Exception)
                        {
                            RunOnUiThread(() =>
                            {
                                new LT_Common_Access.MyMessageForm().Information_Message(this, "Visit could not be sent. Please try again.");
                            });
                        }

                         // Reached after success, a failure message or a caught exception, so the
                         // progress dialog closes in every case.
                         prodialog.Dismiss();
                    })).Start();
                }
                catch
                {

                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Requires location services and an internet connection. It then fetches the position on a
        /// background thread and, on the UI thread, fills the location text, coordinates and the
        /// distance to the chosen customer.
        /// </summary>
        async void btn_location_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new LT_Common_Access.GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new LT_Common_Access.MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        Intent myIntent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        // NewTask lets the settings screen start from this intent.
                        myIntent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(myIntent);
                    }
                    catch (Exception) { };

                    return;
                }
                else if (!new LT_Common_Access.MyCommon_BLL().isInternetAviable(this))
                {
                    new LT_Common_Access.MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }


                ProgressDialog prodialog = new LT_Common_Access.MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();


                    new Thread(new ThreadStart(async delegate
                    {
                        try
                        {
                            _current_location = new BO.LT_Location_BO();

                            _current_location = await new GoogleMap_Utility().Get_Current_Location();

                            RunOnUiThread((()=> {

                                try
                                {
                                    // A result counts only if it is present, its longitude is not
                                    // "0" and its remark (the place text) is not empty.
                                    if ((_current_location != null) && (_current_location._longitude != "0") && (_current_location._remark != ""))
                                    {
                                        et_location.Text = _current_location._remark + ", Latitude : " + _current_location._latitude + ", Longitude : " + _current_location._longitude;
                                        et_lat.Text = _current_location._latitude;
                                        et_lng.Text = _current_location._longitude;


                                        try
                                        {
                                            // Distance is computed only when a customer is already
                                            // selected. Choosing a customer later computes it in
                                            // OnActivityResult instead.
                                            if (_clist.Count > 0)
                                            {
                                                et_distance.Text = new GoogleMap_Utility().distance(Double.Parse(_clist[0]._lat, CultureInfo.InvariantCulture), Double.Parse(_clist[0]._lng, CultureInfo.InvariantCulture), Double.Parse(et_lat.Text.Trim(), CultureInfo.InvariantCulture), Double.Parse(et_lng.Text.Trim(), CultureInfo.InvariantCulture), 'K').ToString();

                                            }
                                        }
                                        catch (Exception) { }



                                    }
                                    else
                                    {
                                        new LT_Common_Access.MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
                                    }
                                }
                                catch (Exception) { }
                               
                            }));

                            prodialog.Dismiss();
                        }
                        catch (Exception)
                        {
                            RunOnUiThread(() =>
                            {
                                prodialog.Dismiss();
                                new LT_Common_Access.MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
                            });
                        }
                    })).Start();
                }
                catch
                {

                }
            }
            catch (Exception) { }
        }
        #endregion

        #region Button visibility
        /// <summary>
        /// Hides all four action buttons and also clears the whole form.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            clear_form();
        }

        /// <summary>
        /// Default entry state: undo, edit and send are visible, delete is hidden, and the form is
        /// empty.
        /// </summary>
        private void Initialize_Button()
        { //1 Programma Initial

            Invisible_All_Button();

            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }

        /// <summary>
        /// New-entry state: only undo and send are visible, the description is editable and the
        /// form is cleared.
        /// </summary>
        private void Initialize_For_Button_New()
        { 

            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            et_desc.Enabled = true;

            clear_form();
        }

        /// <summary>
        /// Edit state: all four action buttons are visible. Unlike the other two, it does not clear
        /// the form, so loaded values stay in place.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }

        #endregion
    }
}
