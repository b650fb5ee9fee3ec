/*
 * Shows the app's custom message popups: success, failure, information and location dialogs, short
 * centered toasts, and a yes/no dialog builder. Each method inflates its own layout through the
 * application-wide LayoutInflater and puts the message into the txt_information_message view. Most
 * methods then try to tint the ll_bottom_two strip with the colour string from new
 * DataBase().Theme_BO_Select()._bottom_color. The dialog methods build, create and show in one
 * call, and store the inflated view and dialog in the instance fields. The toast methods keep
 * everything local. PopUp_YesNo returns an unshown builder, so the caller must create and show it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Plugin.CurrentActivity;

namespace ERP
{
    /// <summary>
    /// Exceptions are caught inside every method, so a failed popup shows nothing and the caller is
    /// never told.
    /// </summary>
    public class MyMessageForm
    {
        /// <summary>
        /// Holds the dialog most recently shown by this instance. Each dialog method overwrites it,
        /// so only the last dialog stays reachable here.
        /// </summary>
        AlertDialog alert;
        /// <summary>
        /// Set by every dialog method. A second popup from the same instance replaces the first
        /// one's view reference.
        /// </summary>
        Android.Views.View mView;
        public void Succesfull_Message(Context con, string message)
        {
            try
            {
                AlertDialog.Builder mBuilder = new AlertDialog.Builder(con);
                // Inflating with a null root means the layout's root gets no parent layout params,
                // so the dialog sizes it from the builder's defaults.
                mView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.Succesfull_Message_Form, null);
                TextView txt_title = (TextView)mView.FindViewById<TextView>(Resource.Id.label_succesfull);
                TextView txt_message = (TextView)mView.FindViewById<TextView>(Resource.Id.txt_information_message);

                try
                {
                    // Color.ParseColor throws on a string it cannot parse, for example an empty
                    // one. A null view or theme row also throws. The inner catch keeps the
                    // layout's own colour and still shows the dialog.
                    mView.FindViewById<LinearLayout>(Resource.Id.ll_bottom_two).SetBackgroundColor(Color.ParseColor(new DataBase().Theme_BO_Select()._bottom_color));
                }
                catch (Exception e1) { }

                // A missing txt_information_message view makes this throw, and the outer catch
                // then skips the dialog entirely.
                txt_message.Text = message;
                mBuilder.SetView(mView);
                // Create must come before Show. Showing needs con to be tied to a visible activity
                // window, or the platform throws and the outer catch hides it.
                alert = mBuilder.Create();
                alert.Show();

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Same steps as Succesfull_Message, using the failure layout.
        /// </summary>
        public void Failure_Message(Context con, string message)
        {
            try
            {
                AlertDialog.Builder mBuilder = new AlertDialog.Builder(con);
                mView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.Failure_Message_Form, null);
                TextView txt_title = (TextView)mView.FindViewById<TextView>(Resource.Id.label_succesfull);
                TextView txt_message = (TextView)mView.FindViewById<TextView>(Resource.Id.txt_information_message);

                try
                {
                    // A theme colour failure is swallowed here so the failure text still appears.
                    mView.FindViewById<LinearLayout>(Resource.Id.ll_bottom_two).SetBackgroundColor(Color.ParseColor(new DataBase().Theme_BO_Select()._bottom_color));
                }
                catch (Exception e1) { }

                txt_message.Text = message;
                mBuilder.SetView(mView);
                alert = mBuilder.Create();
                alert.Show();

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Same steps as Succesfull_Message, using the information layout. The title comes from the
        /// layout itself.
        /// </summary>
        public void Information_Message(Context con, string message)
        {
            try
            {
                AlertDialog.Builder mBuilder = new AlertDialog.Builder(con);
                mView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.Information_Message_Form, null);
                TextView txt_title = (TextView)mView.FindViewById<TextView>(Resource.Id.label_succesfull);
                TextView txt_message = (TextView)mView.FindViewById<TextView>(Resource.Id.txt_information_message);

                try
                {
                    mView.FindViewById<LinearLayout>(Resource.Id.ll_bottom_two).SetBackgroundColor(Color.ParseColor(new DataBase().Theme_BO_Select()._bottom_color));
                }
                catch (Exception e1) { }

                txt_message.Text = message;
                mBuilder.SetView(mView);
                alert = mBuilder.Create();
                alert.Show();

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Takes no message and applies no theme tint, so the dialog shows the location layout
        /// exactly as inflated.
        /// </summary>
        public void Location_Information_Message(Context con)
        {
            try
            {
                AlertDialog.Builder mBuilder = new AlertDialog.Builder(con);
                mView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.Location_Information_Message, null);
                TextView txt_title = (TextView)mView.FindViewById<TextView>(Resource.Id.label_succesfull);
                TextView txt_message = (TextView)mView.FindViewById<TextView>(Resource.Id.txt_information_message);

                mBuilder.SetView(mView);
                alert = mBuilder.Create();
                alert.Show();

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Uses the same layout as Information_Message, but shows it as a short toast and stores
        /// nothing in the instance fields.
        /// </summary>
        public void Information_Message_Toast(Context con, string _message)
        {
            try
            {
                Android.Views.View view = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.Information_Message_Form, null);
                TextView txt_title = (TextView)view.FindViewById<TextView>(Resource.Id.label_succesfull);
                TextView txt_message = (TextView)view.FindViewById<TextView>(Resource.Id.txt_information_message);
                try
                {
                    view.FindViewById<LinearLayout>(Resource.Id.ll_bottom_two).SetBackgroundColor(Color.ParseColor(new DataBase().Theme_BO_Select()._bottom_color));
                }
                catch (Exception e1) { }
                txt_message.Text = _message;
                // The title is overwritten in code here, unlike the dialog versions, which keep
                // the layout's title.
                txt_title.Text = "Information";

                var toast = new Toast(con);
                toast.Duration = ToastLength.Short;
                toast.View = view;
                // Combining both centre flags with zero offsets places the toast in the middle of
                // the screen.
                toast.SetGravity(GravityFlags.CenterHorizontal | GravityFlags.CenterVertical, 0, 0);
                toast.Show();

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Reuses the success dialog layout as a toast. The bottom strip is looked up once and then
        /// tinted inside its own try.
        /// </summary>
        public void Succesfull_Message_Toast(Context con, string _message)
        {
            try
            {
                Android.Views.View view = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.Succesfull_Message_Form, null);
                TextView txt_title = (TextView)view.FindViewById<TextView>(Resource.Id.label_succesfull);
                TextView txt_message = (TextView)view.FindViewById<TextView>(Resource.Id.txt_information_message);
                LinearLayout ll_bottom = (LinearLayout)view.FindViewById<LinearLayout>(Resource.Id.ll_bottom_two);

                try
                {
                    ll_bottom.SetBackgroundColor(Color.ParseColor(new DataBase().Theme_BO_Select()._bottom_color));
                }
                catch (Exception e1)
                {

                }

                txt_message.Text = _message;
                // A fixed "Successful" title replaces whatever the layout holds.
                txt_title.Text = "Successful";

                var toast = new Toast(con);
                toast.Duration = ToastLength.Short;
                toast.View = view;
                toast.SetGravity(GravityFlags.CenterHorizontal | GravityFlags.CenterVertical, 0, 0);
                toast.Show();

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Returns a builder whose view carries the given title and message. The caller adds any
        /// behaviour, then creates and shows it.
        /// </summary>
        public AlertDialog.Builder PopUp_YesNo(Context _context, string _title, string _message)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(_context);
            try
            {
                Android.Views.View view = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.yes_no_popup, null);

                Button btn_yes = (Button)view.FindViewById<Button>(Resource.Id.btn_popup_one);
                Button btn_no = (Button)view.FindViewById<Button>(Resource.Id.btn_popup_two);
                LinearLayout ll = (LinearLayout)view.FindViewById<LinearLayout>(Resource.Id.ll_bottom_two);

                // The strip is coloured through MyTheme instead of the DataBase colour string used
                // by the other methods.
                new MyTheme().Set_Title_Bar_Background_Color(ll);

                TextView txt_title = (TextView)view.FindViewById<TextView>(Resource.Id.label_succesfull);
                txt_title.Text = _title;

                TextView txt_message = (TextView)view.FindViewById<TextView>(Resource.Id.txt_information_message);
                txt_message.Text = _message;


                builder.SetView(view);

            }
            catch (Exception e)
            {

            }
            // The builder is returned even if inflation failed. In that case it has no custom
            // view, and the caller gets a plain builder.
            return builder;
        }
    }
}
