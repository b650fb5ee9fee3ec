/*
 * Lists active products with paging and a name/id search, and routes the user onward when a
 * product is tapped. On open, a worker thread fetches the product catalog from the web service and
 * stores the full and active lists in MyStatic_Class. It then shows the first page on the UI
 * thread. Scrolling to the bottom appends the next page from either the active list or the search
 * results, depending on _is_searching, while _current_page_value tracks how many items are already
 * shown. A tap returns the product to the caller or opens a details screen, according to Option.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using ERP;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BO;
using Newtonsoft.Json;
using System.Threading.Tasks;


namespace ERP
{
    [Activity(Label = "Product Information", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class OR_ProductInfo_Activity : Activity
    {
        private ListView lv_product;
        private SearchView sv_prd;
        /// <summary>
        /// Holds the active products, and is the source for unfiltered paging and for every search.
        /// </summary>
        private List<OR_Product_BO> _list_product = new List<OR_Product_BO>();
        /// <summary>
        /// These are the items currently bound to the adapter. Paging appends to this list, and a
        /// search replaces it.
        /// </summary>
        private List<OR_Product_BO> _list_product_current = new List<OR_Product_BO>();
        private OR_Adapter_Listview_Product_Information adapter_listview;
        private string group_code = "0";
        int Option;



        /// <summary>
        /// Holds the result of the latest search, and is the paging source while _is_searching is
        /// true.
        /// </summary>
        private List<OR_Product_BO> _list_product_sv = new List<OR_Product_BO>();

        /// <summary>
        /// KeepScrollingInfinitely locks on this object so that overlapping scroll events cannot
        /// both start a page load.
        /// </summary>
        readonly object _scrollLockObject = new object();
        bool _can_load_more_items { get; set; }
        /// <summary>
        /// Counts the items already copied into _list_product_current, and is the start index of
        /// the next page.
        /// </summary>
        int _current_page_value { get; set; }
        int _items_per_page = 25;

        /// <summary>
        /// This is true only while the search text is non-blank. It chooses which list
        /// Load_ListView_MoreItems reads from.
        /// </summary>
        bool _is_searching;
        bool _is_busy { get; set; }
        /// <summary>
        /// The signed-in user's record, loaded in FindViews. Its _cc is sent with the product
        /// request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();


        protected override void OnCreate(Bundle savedInstanceState)
        {

            ActionBar.Hide();
            base.OnCreate(savedInstanceState);


            SetContentView(Resource.Layout.OR_ProductInfo_Layout);
            Option = Intent.GetIntExtra("option", 1);
            FindViews();
            // The returned Task is not awaited. The work runs on its own thread, so HandleEvents
            // attaches its handlers before the list has been filled.
            Populate_ListView();

            HandleEvents();
        }



        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_headerText).Text = "Product Information";
            lv_product = FindViewById<ListView>(Resource.Id.lv_product);
            sv_prd = FindViewById<SearchView>(Resource.Id.searchView_pr);
            sv_prd.SetQueryHint("Search By Product Name");



            try
            {
                new MyTheme().Set_Actionbar_Background_Color(FindViewById<LinearLayout>(Resource.Id.lout_header));
                CultureInfo myCult = new CultureInfo("en-US", false);
                TextInfo myTI = myCult.TextInfo;
                string myHead = myTI.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_headerText).Text);
            }
            catch (Exception ex)
            {
            }
        }



        private void HandleEvents()
        {
            try
            {
                lv_product.ItemClick += listView_product_ItemClick;
                lv_product.Scroll += KeepScrollingInfinitely;
                Apply_SearchView();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fetches the catalog off the UI thread, then binds the first page on the UI thread. The
        /// progress dialog is dismissed at the end of the worker whether the fetch succeeded or
        /// threw.
        /// </summary>
        private async Task Populate_ListView()
        {
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();

                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        OR_Product_BO _prdBo = new OR_Product_BO();
                        _prdBo._pid = "0";
                        _prdBo._tid = "0";
                        _prdBo._st = "0";
                        _prdBo._cc = _me._cc;
                        _prdBo._op = 2;

                        MyStatic_Class._list_product_pbo = await new LT_WebService_Access().Get_Product(_prdBo);


                        // The full catalog is kept in MyStatic_Class for the details screens,
                        // while this list shows only the active subset.
                        MyStatic_Class._list_product_active_pbo = new MyCommon_BLL().Get_Active_Product(MyStatic_Class._list_product_pbo);

                        try
                        {
                            // Paging starts over from zero for the new data.
                            _list_product = MyStatic_Class._list_product_active_pbo;
                            _list_product_current.Clear();
                            _current_page_value = 0;
                        }
                        catch (Exception ex)
                        {
                        }

                        // Views may be changed only on the UI thread, so binding is posted there.
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_product != null)
                                {

                                    // The first page is loaded before the adapter is created, so
                                    // the adapter starts with up to 25 items.
                                    Load_ListView_MoreItems(_items_per_page);
                                    adapter_listview = new OR_Adapter_Listview_Product_Information(this, Resource.Layout.Product_Layout, _list_product_current, 1);
                                    lv_product.Adapter = adapter_listview;
                                }

                                if (_list_product.Count == 0)
                                {

                                    new MyMessageForm().Information_Message_Toast(this, "No record found.");
                                }

                                lv_product.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex)
                            {
                            }

                        });
                    }
                    catch (Exception ex)
                    {
                    }

                    prodialog.Dismiss();
                })).Start();



            }
            catch
            {
            }

        }

        /// <summary>
        /// Loads the next page once the last visible row reaches the end of the bound list. For
        /// example, first visible 15 plus 10 visible is at least 25 total rows, so the next 25 are
        /// added. The lock and _is_busy keep two loads from running at once.
        /// </summary>
        private void KeepScrollingInfinitely(object sender, Android.Widget.AbsListView.ScrollEventArgs args)
        {
            lock (_scrollLockObject)
            {
                if ((args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount) && (_can_load_more_items && _is_busy == false))
                {
                    _is_busy = true;

                    Load_ListView_MoreItems(_items_per_page);
                    adapter_listview.NotifyDataSetChanged();
                    lv_product.InvalidateViews();
                }
            }
        }

        /// <summary>
        /// Copies up to _item_per_page items from the current source, starting at
        /// _current_page_value. When the source runs out, paging stops. Example with 60 products:
        /// the first three calls show 25, then 50, then 60, and the third call sets
        /// _can_load_more_items to false. With exactly 50 products, the second call leaves paging
        /// on, and the next call adds nothing and turns it off.
        /// </summary>
        public void Load_ListView_MoreItems(int _item_per_page)
        {
            _is_busy = true;
            if (!_is_searching)
            {
                for (int index = _current_page_value; index < (_current_page_value + _item_per_page); index++)
                {
                    if (index < _list_product.Count)
                    {
                        _list_product_current.Add(_list_product[index]);
                    }
                    else
                    {
                        _can_load_more_items = false;
                        _current_page_value = _list_product_current.Count;
                        _is_busy = false;
                        return;
                    }
                }
            }
            else
            {
                for (int index = _current_page_value; index < (_current_page_value + _item_per_page); index++)
                {
                    if (index < _list_product_sv.Count)
                    {
                        _list_product_current.Add(_list_product_sv[index]);
                    }
                    else
                    {
                        _can_load_more_items = false;
                        _current_page_value = _list_product_current.Count;
                        _is_busy = false;
                        return;
                    }
                }
            }

            _can_load_more_items = true;
            _current_page_value = _list_product_current.Count;
            _is_busy = false;
        }

        /// <summary>
        /// The row position indexes _list_product_current because that list is what the adapter
        /// shows.
        /// </summary>
        private void listView_product_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                OR_Product_BO _OR_Product_BO = _list_product_current[e.Position];

                // With Option 1, the tapped product goes back to the caller as JSON under the key
                // "OR_Product_BO", with Result.Ok.
                if (Option == 1)
                {
                    Intent intent = new Intent(this, typeof(OR_Product_Setup_Activity));
                    intent.PutExtra("OR_Product_BO", JsonConvert.SerializeObject(_OR_Product_BO));
                    SetResult(Result.Ok, intent);
                    Finish();
                }
                else if (Option == 3)
                {
                    Intent _intPrd = new Intent(this, typeof(OR_Supplier_Purchase_Product_Details_Activity));
                    _intPrd.PutExtra("prdid", _OR_Product_BO._pid);
                    _intPrd.PutExtra("option", Option);
                    // Options 3 and other values open a details screen with the product id and the
                    // same option, using request code 1.
                    StartActivityForResult(_intPrd, 1);
                }
                else
                {
                    Intent _intPrd = new Intent(this, typeof(OR_ProductDetails_Activity));
                    _intPrd.PutExtra("prdid", _OR_Product_BO._pid);
                    _intPrd.PutExtra("option", Option);
                    StartActivityForResult(_intPrd, 1);
                }

            }
            catch (Exception ex)
            {
            }


        }


        private void Apply_SearchView()
        {
            try
            {
                // add a listener for when the text changes
                sv_prd.QueryTextChange += SearchView_QueryTextChange;
                // Filtering is done by hand in SearchView_QueryTextChange, so the list view's
                // built-in text filter is turned off.
                lv_product.TextFilterEnabled = false;

                // makes the search box permanent
                sv_prd.SetIconifiedByDefault(false);
                sv_prd.SubmitButtonEnabled = true;
                sv_prd.SetQueryHint("Search by product name");
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Matches the query, ignoring case, against each product's name and id joined by a space.
        /// For example, "12" matches a product whose _pid is "12" or whose name contains "12". An
        /// empty query matches every product, and if filtering throws, the whole active list is
        /// returned.
        /// </summary>
        private List<OR_Product_BO> FindInsideHadithsList(string text)
        {
            List<OR_Product_BO> filterList = new List<OR_Product_BO>();
            List<OR_Product_BO> filter = new List<OR_Product_BO>();
            filter = _list_product;
            try
            {
                return filter.Where(i => ((i._pnm) + " " + (i._pid)).ToLower().Contains(text.ToLower())).ToList();
            }
            catch
            {
            }

            return filter;
        }


        /// <summary>
        /// Rebuilds the bound list for each change of the query. An empty query turns searching
        /// off, but it still filters, and that keeps every product.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, Android.Widget.SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _is_searching = false;
                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }
                _list_product_sv = FindInsideHadithsList(e.NewText);
                _current_page_value = 0;
                _list_product_current = new List<OR_Product_BO>();
                // If there are more than 25 results, paging starts from the first page. Otherwise
                // the whole result list is bound at once, and further loading is turned off.
                if (_list_product_sv.Count > _items_per_page)
                {
                    Load_ListView_MoreItems(_items_per_page);
                }
                else
                {
                    _can_load_more_items = false;
                    _list_product_current = _list_product_sv;
                }

                // A new adapter is made for each query because _list_product_current was replaced
                // by a new list.
                adapter_listview = new OR_Adapter_Listview_Product_Information(this, Resource.Layout.Product_Layout, _list_product_current, 1);

                lv_product.Adapter = adapter_listview;
                adapter_listview.NotifyDataSetChanged();
                lv_product.InvalidateViews();
                lv_product.NestedScrollingEnabled = true;

            }
            catch (Exception ex)
            {
            }

        }

        public bool OnQueryTextSubmit(string query)
        {
            return false;
        }

    }
}
