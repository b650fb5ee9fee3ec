/*
 * Shows pending leave applications, each row with the applicant's details, the leave request, a
 * photo loaded from a user-id-based URL, and approve and cancel buttons. Views are cached per row
 * in a ViewHolder tagged under tv_ref, and each button's Tag holds its row position. A tap marks
 * that list item with an operation code ("4" from the approve button, "5" from cancel), attaches
 * the locally stored user's _cc and the default XML string, and sends it through Set_LT_Leave_Info
 * on a new thread while a progress dialog is shown. On success the server's message is shown and
 * the row is removed on the UI thread; otherwise only the message is shown. The Activity given to
 * the constructor is what the dialogs and the UI-thread calls go through.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BO;
using FFImageLoading.Views;
using System.Collections.Generic;
using System;
using Java.Util;

namespace ERP
{
    public class Adapter_Listview_Leave_Pending : ArrayAdapter
    {
        Context _context;
        List<Leave_BO> _lists = new List<Leave_BO>();
        int resource;
        LayoutInflater inflater;

        int Option;
        /// <summary>
        /// Used for the progress dialog, the message forms and RunOnUiThread calls made from the
        /// handlers' background threads.
        /// </summary>
        Activity _activity;

        public Adapter_Listview_Leave_Pending(Context context, int resource, List<Leave_BO> _lists, int Option, Activity _activity) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;

            this.Option = Option;
            this._activity = _activity;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get
            {
                return _lists.Count;
            }
        }


        /// <summary>
        /// Caches all of one row's child views; it derives from Java.Lang.Object so it can be
        /// stored as a view tag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_ref;
            public TextView tv_name;
            public TextView tv_desig;
            public TextView tv_dept;
            public TextView tv_loc;
            public TextView tv_mobile;
            public TextView tv_apply_date;
            public TextView tv_reason;
            public TextView tv_dates;
            public TextView tv_day;
            public TextView tv_status;
            public Button btn_approve;
            public Button btn_cancel;
            public ImageViewAsync img_user;
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();
                holder.tv_name = _view.FindViewById<TextView>(Resource.Id.tv_name);
                holder.tv_desig = _view.FindViewById<TextView>(Resource.Id.tv_desig);
                holder.tv_dept = _view.FindViewById<TextView>(Resource.Id.tv_dept);
                holder.tv_loc = _view.FindViewById<TextView>(Resource.Id.tv_loc);
                holder.tv_mobile = _view.FindViewById<TextView>(Resource.Id.tv_mobile);

                holder.tv_apply_date = _view.FindViewById<TextView>(Resource.Id.tv_apply_date);
                holder.tv_reason = _view.FindViewById<TextView>(Resource.Id.tv_reason);
                holder.tv_dates = _view.FindViewById<TextView>(Resource.Id.tv_dates);
                holder.tv_day = _view.FindViewById<TextView>(Resource.Id.tv_day);
                holder.tv_status = _view.FindViewById<TextView>(Resource.Id.tv_status);
                holder.btn_approve = _view.FindViewById<Button>(Resource.Id.btn_approve);
                holder.btn_cancel = _view.FindViewById<Button>(Resource.Id.btn_cancel);

                holder.tv_ref = _view.FindViewById<TextView>(Resource.Id.tv_ref);

                holder.img_user = _view.FindViewById<ImageViewAsync>(Resource.Id.img_user);

                // Stored under the tv_ref id as its key; GetTag below must use the same key.
                _view.SetTag(Resource.Id.tv_ref, holder);
            }

            Leave_BO bo = _lists[position];
            // Fetched from the tag for new and recycled rows alike, so binding below always
            // targets this view's own children.
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_ref);

            holder.tv_name.Text = "Name : " + bo._name;
            holder.tv_desig.Text = "Designation :" + bo._dsg;
            holder.tv_dept.Text = "Department : " + bo._dpt;
            holder.tv_loc.Text = "Location : " + bo._loc;
            holder.tv_mobile.Text = "Mobile : " + bo._mob;

            holder.tv_apply_date.Text = "Applied Date : " + bo._entry_date;
            holder.tv_reason.Text = "Reason : " + bo._reason;
            holder.tv_dates.Text = "Leave Date : " + bo._date_str;
            holder.tv_day.Text = "Total Days : " + bo._day;
            holder.tv_status.Text = "Status : " + bo._status;

            // Both Tags are rewritten on each bind with the current position, because recycled
            // rows would otherwise keep the position of the item they showed before.
            holder.btn_approve.Tag = position;
            // Unsubscribing before subscribing leaves one handler per button, so a single tap
            // sends a single request.
            holder.btn_approve.Click -= btn_approve_Clicked;
            holder.btn_approve.Click += btn_approve_Clicked;

            holder.btn_cancel.Tag = position;
            holder.btn_cancel.Click -= btn_cancel_Clicked;
            holder.btn_cancel.Click += btn_cancel_Clicked;

            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.Lt_Anim_Alpha));

            // The photo URL is built from the applicant's _uid and loaded into the ImageViewAsync;
            // an exception here is caught, so the row is still returned with its text bound.
            try
            {
                new ImageHelper().Load_Image(
                    new MyCommon_BLL().Get_User_Image_URL_Using_UserId(bo._uid),
                    holder.img_user
                    );
            }
            catch (Exception)
            {
            }
            return _view;
        }

        /// <summary>
        /// Declared async void because it is an event handler; nothing awaits it, and it returns
        /// once the worker thread has been started.
        /// </summary>
        private async void btn_approve_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btn = (sender as Button);
                int Position = (int)(btn.Tag);

                Result_BO _rbo_cat = new Result_BO();
                Leave_BO _ccbo = new Leave_BO();
                _ccbo = _lists[Position];

                // Operation code "4" is what distinguishes this request from the cancel button's
                // "5"; both go to the same Set_LT_Leave_Info call.
                _ccbo._op = "4";
                // _cc comes from the user row held in the local database.
                _ccbo._cc = new DataBase().LT_User_Own_Info_Select()._cc;
                _ccbo._xml_str = MyStatic_Class.Default_Xml_String;

                var prodialog = new MyCommon_BLL().Get_ProgressDialog(_activity, "Sending Please wait...");

                try
                {
                    prodialog.Show();

                    // The request runs off the UI thread; since the delegate is async, code after
                    // the await may resume on another thread, so every UI change is posted through
                    // _activity.RunOnUiThread.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            _rbo_cat = await new LT_WebService_Access().Set_LT_Leave_Info(_ccbo);

                            if (_rbo_cat._Result == true)
                            {
                                // Message, removal and refresh run together on the UI thread.
                                // Position is the value read at tap time, so it names the intended
                                // row only if the list has not shifted since.
                                _activity.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(_activity, _rbo_cat._Message);

                                    _lists.RemoveAt(Position);
                                    this.NotifyDataSetChanged();
                                    return;
                                });
                            }
                            else
                            {
                                // On failure the row stays in the list and the server's message is
                                // shown as information.
                                _activity.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(_activity, _rbo_cat._Message);
                                    return;
                                });
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // Reached after either branch and also after an exception, because the
                        // catch above is empty.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch
                {

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Follows the same flow as the approve handler but sends operation code "5" and also
        /// stamps the local user's id onto the item.
        /// </summary>
        private void btn_cancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btn = (sender as Button);
                int Position = (int)(btn.Tag);

                Result_BO _rbo_cat = new Result_BO();
                Leave_BO _ccbo = new Leave_BO();
                _ccbo = _lists[Position];

                _ccbo._op = "5";
                // Unlike the approve path, the item's _uid is overwritten with the logged-in
                // user's id before sending.
                _ccbo._uid = new DataBase().LT_User_Own_Info_Select()._uid;
                _ccbo._cc = new DataBase().LT_User_Own_Info_Select()._cc;
                _ccbo._xml_str = MyStatic_Class.Default_Xml_String;

                var prodialog = new MyCommon_BLL().Get_ProgressDialog(_activity, "Sending Please wait...");

                try
                {
                    prodialog.Show();

                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        try
                        {
                            // The item sent here is the one read from _lists at tap time.
                            _rbo_cat = await new LT_WebService_Access().Set_LT_Leave_Info(_ccbo);

                            if (_rbo_cat._Result == true)
                            {
                                // Success shows the server's message, then removes the row and
                                // refreshes the view, all on the UI thread.
                                _activity.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(_activity, _rbo_cat._Message);

                                    _lists.RemoveAt(Position);
                                    this.NotifyDataSetChanged();
                                    return;
                                });
                            }
                            else
                            {
                                _activity.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(_activity, _rbo_cat._Message);
                                    return;
                                });
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // Dismissed after success, failure or an exception alike.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch
                {

                }
            }
            catch (Exception)
            {
            }
        }
    }
}
