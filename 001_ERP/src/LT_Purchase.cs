/*
 * Lists subscription products fetched from a web service and lets the user buy one through in-app
 * billing. Initial_View checks connectivity, fetches the product list on a background thread and
 * binds it to the ListView on the UI thread. Tapping a row copies that product into _billing_bo,
 * posts it to the server with option "2", then runs Purchase_License. On success, Purchase_License
 * acknowledges the purchase and posts again with option "1" plus the purchase token. _billing_bo
 * is the state carried between these steps, and OnActivityResult also posts option "1" when it
 * receives an Ok result.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;
using System.Threading;
using static Android.Views.View;
using static ERP.MyEnum;
using ERP;
using ERP;
using AndroidX.Core.Content;
using Android.Locations;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using Xamarin.Essentials;
using Android.Media;
using SQLite;
using Android;
using Plugin.InAppBilling;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Purchase : Activity
    {

        private Adapter_Listview_Purchase _adapter;
        private ListView lv_product;
        /// <summary>
        /// Replaced wholesale by the fetched list; item clicks index into it by row position, so it
        /// must match what the adapter shows.
        /// </summary>
        List<Billing_BO> _list_billing = new List<Billing_BO>();
        /// <summary>
        /// Holds the product chosen by the last tap; the server updates and the billing call all
        /// read it.
        /// </summary>
        Billing_BO _billing_bo = new Billing_BO();
        LT_User_Access_BO _me = new LT_User_Access_BO();
        private static Random random = new Random();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // Initialises Xamarin.Essentials for this activity before any of its APIs are used.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.lt_purchase);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            ((TextView)FindViewById(Resource.Id.txt_title)).Text = "PURCHASE LICENSE";
            lv_product = (ListView)FindViewById(Resource.Id.lvProduct);
        }
        private void HandleEvents()
        {
            lv_product.ItemClick += listView_ItemClick;
        }
        private void Initial_View()
        {
            try
            {
                // If the database read throws, _me keeps its empty default, and the request below
                // sends that default's _uid.
                this._me = new DataBase().LT_User_Own_Info_Select();
            }
            catch (Exception)
            {
            }
            // The request for the product list carries option "2" and the current user's id.
            Billing_BO product = new Billing_BO()
            {
                _option = "2",
                _user_id = _me._uid
            };
            // With no connection, a message is shown and the list stays empty, so no row can be
            // tapped.
            if (!new MyCommon_BLL().isInternetAviable(this))
            {
                new MyMessageForm().Information_Message(this, "Please check your internet connection.");
                return;
            }
            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The web call runs off the UI thread. The adapter and ListView may only be
                // touched on the UI thread, so binding is marshalled through RunOnUiThread.
                new Thread(async () =>
                {
                    try
                    {
                        List<Billing_BO> _list_product = await new LT_WebService_Access().Get_Lt_Purchase_Info(product);
                        // Assigned before the adapter is built, so item clicks and the visible
                        // rows use the same list.
                        _list_billing = _list_product;
                        
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                _adapter = new Adapter_Listview_Purchase(this, Resource.Layout.lt_purchase_item, _list_billing,1);
                                lv_product.Adapter = _adapter;
                                lv_product.NestedScrollingEnabled = true;
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                    // This is reached whether the fetch succeeded or threw, because the inner
                    // catch swallows the error.
                    prodialog.Dismiss();
                }).Start();
            }
            catch
            {
            }
        }
        private async void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                new Thread(async () =>
                {
                    try
                    {

                        // Both branches take the element at the tapped position; for example,
                        // tapping the third row selects _list_billing[2].
                        _billing_bo = _list_billing.Count == 0 ? _list_billing[(int)e.Position] : _list_billing[(int)e.Position];
                        try
                        {
                            List<LT_User_Access_BO> _lst_temp = new List<LT_User_Access_BO>();
                            DataBase _db;
                            _db = new DataBase();

                            // The first stored access record's uid overrides the user id on the
                            // product. With no records, the value that came from the server is
                            // kept.
                            _lst_temp = _db.LT_User_Access_BO_Select();
                            if (_lst_temp.Count > 0)
                            {
                                _billing_bo._user_id = _lst_temp[0]._uid.ToString();
                            }
                            _billing_bo._no_officer = _billing_bo._no_officer.ToString();
                            // Option "2" marks this pre-purchase update; the update sent after a
                            // completed purchase uses "1".
                            _billing_bo._option = "2";
                            await new LT_WebService_Access().Set_LT_Purchase_Update(_billing_bo);
                        }
                        catch (Exception)
                        {

                        }
                        // Purchase_License still runs if the update above failed, since that catch
                        // swallows errors. If the row lookup itself throws, the outer catch skips
                        // the purchase entirely.
                        RunOnUiThread(() =>
                        {
                            Purchase_License();
                        });
                    }
                    catch (Exception)
                    {
                    }

                    prodialog.Dismiss();
                }).Start();
            }
            catch
            {
            }
        }

        private async void Purchase_License()
        {
            
            try
            {

                // If the connection fails, the user is told and the method returns; the finally
                // block still disconnects.
                var connected = await CrossInAppBilling.Current.ConnectAsync(true);
                try
                {
                    if (!connected)
                    {
                        new MyMessageForm().Information_Message(this, "Cannot connect with google billing system. If you need help Please contact with support@fieldapp.example");
                        return;
                    }
                    //Try purchasing
                    var purchase = await CrossInAppBilling.Current.PurchaseAsync(_billing_bo._product_keyword, ItemType.Subscription, null);
                    if (purchase == null)
                    {
                        new MyMessageForm().Information_Message(this, "Purchase value is coming null.");
                    }
                    else
                    {
                        var id = purchase.Id;
                        // Only the token is sent to the server later; when it is null, an empty
                        // string is sent.
                        var token = purchase.PurchaseToken;
                        var state = purchase.State;
                        try
                        {
                        // If acknowledgement returns false, the method returns before the server
                        // hears of the purchase. If it throws, a message is shown and the flow
                        // still continues to the option "1" update.
                        if (await CrossInAppBilling.Current.AcknowledgePurchaseAsync(purchase.PurchaseToken))
                        {
                        }
                        else
                        {
                            new MyMessageForm().Information_Message(this, "Please contact with software developer admin. Whatsapp +15550100000.");
                            return;

                        }
                        }
                        catch (Exception ex2)
                        {
                            new MyMessageForm().Information_Message(this, "Error Consume : "+ex2.Message);
                        }
                        try
                        {
                            try
                            {
                                List<LT_User_Access_BO> _lst_temp = new List<LT_User_Access_BO>();
                                DataBase _db;
                                _db = new DataBase();

                                _lst_temp = _db.LT_User_Access_BO_Select();
                                if (_lst_temp.Count > 0)
                                {
                                    _billing_bo._user_id = _lst_temp[0]._uid.ToString();
                                }
                            }
                            catch (Exception)
                            {

                            }
                            // The same user-id lookup as in the click handler runs again here. The
                            // record is then posted with option "1" and the token, so the server
                            // can tell a completed purchase from the earlier option "2" call.
                            _billing_bo._no_officer = _billing_bo._no_officer.ToString();
                            _billing_bo._purchase_token = (token == null ? "" : token.ToString());
                            _billing_bo._option = "1";
                            await new LT_WebService_Access().Set_LT_Purchase_Update(_billing_bo);
                            new MyMessageForm().Information_Message(this, "Purchase has done successfully.");
                        }
                        catch (Exception ex)
                        {
                            new MyMessageForm().Information_Message(this, "error1 : "+ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    new MyMessageForm().Information_Message(this, "error2 : "+ex.Message);
                }
            }
            finally
            {
                // Runs on every path, including the early returns, so the billing connection is
                // always closed.
                await CrossInAppBilling.Current.DisconnectAsync();
            }
        }
        /// <summary>
        /// On an Ok result, this posts the same option "1" update as Purchase_License but without
        /// setting a token. Any other result code is shown to the user as text.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if ((int)resultCode == (int)Result.Ok)
                {

                    try
                    {
                        List<LT_User_Access_BO> _lst_temp = new List<LT_User_Access_BO>();
                        DataBase _db;
                        _db = new DataBase();

                        _lst_temp = _db.LT_User_Access_BO_Select();
                        if (_lst_temp.Count > 0)
                        {
                            _billing_bo._user_id = _lst_temp[0]._uid.ToString();
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    _billing_bo._no_officer = _billing_bo._no_officer.ToString();
                    _billing_bo._option = "1";
                    await new LT_WebService_Access().Set_LT_Purchase_Update(_billing_bo);
                    new MyMessageForm().Information_Message(this, "Purchase has done successfully.Thanks for your purchase. If you need help please contact with support@fieldapp.example");
                }
                else
                {
                    new MyMessageForm().Information_Message(this, "Result : " + resultCode.ToString());
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
