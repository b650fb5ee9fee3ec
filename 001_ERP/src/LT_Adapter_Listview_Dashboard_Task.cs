/*
 * Lists BO.LT_Task_BO records for several screens, chosen by the Option string given to the
 * constructor. GetView makes three views visible, then picks one of three row forms. These are a
 * compact row for the current user's own tasks, a row for tasks assigned to the current user, or a
 * full row with the other person's details, a checkbox and a picture. The current user's record,
 * loaded once in the constructor, supplies _uid for the ownership test and _cc for picture URLs.
 * Row views are found once per inflated row and kept in a ViewHolder.
 */
using System.Collections.Generic;
using Android.Content;

using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using FFImageLoading.Views;
using Java.Lang;

namespace ERP
{
    public class LT_Adapter_Listview_Dashboard_Task : ArrayAdapter
    {
        Context _context;
        List<BO.LT_Task_BO> _list;
        int resource;
        LayoutInflater inflater;
        string Option;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        public LT_Adapter_Listview_Dashboard_Task(Context _context, int resource, List<BO.LT_Task_BO> _list, string Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            this._me = new DataBase().LT_User_Own_Info_Select();
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                return this._list.Count;
            }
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
                holder._name = _view.FindViewById<TextView>(Resource.Id.lvdt_tv_name);
                holder._desig = _view.FindViewById<TextView>(Resource.Id.lvdt_tv_desig);
                holder._dept = _view.FindViewById<TextView>(Resource.Id.lvdt_tv_dept);
                holder._loc = _view.FindViewById<TextView>(Resource.Id.lvdt_tv_loc);
                holder._task = _view.FindViewById<TextView>(Resource.Id.lvdt_tv_task);
                holder._feedback = _view.FindViewById<TextView>(Resource.Id.lvdt_tv_feedback);
                holder._assign_by = _view.FindViewById<TextView>(Resource.Id.lvdt_tv_assign_by);
                holder._time = _view.FindViewById<TextView>(Resource.Id.lvdt_tv_time);
                holder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.lvdt_cb);
                holder._user_image = _view.FindViewById<ImageViewAsync>(Resource.Id.lvdt_iv_user);
                holder._lout_user = _view.FindViewById<LinearLayout>(Resource.Id.lvdt_lout_user);
                _view.SetTag(Resource.Id.combine_tag_viewholder, holder);
            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.combine_tag_viewholder);
            BO.LT_Task_BO lists = _list[position];
            {
                // These three views are made visible first because the branches below only ever
                // hide them. A recycled row may still have them hidden from the record it showed
                // before.
                holder._lout_user.Visibility = ViewStates.Visible;
                holder._feedback.Visibility = ViewStates.Visible;
                holder._assign_by.Visibility = ViewStates.Visible;

                // Option is compared with the enum member name as text, so it must read exactly
                // task_single_own or task_single_assign to match. Both branches also require the
                // task's _sid to equal the current user's _uid. A task that fails that test falls
                // through to the full row, even on those screens.
                if (Option == MyEnum.LT_Activity_Options.task_single_own.ToString() && lists._sid == _me._uid)
                {
                    holder._lout_user.Visibility = ViewStates.Gone;
                    holder._feedback.Visibility = ViewStates.Gone;
                    holder._assign_by.Visibility = ViewStates.Gone;

                    holder._task.Text = "Task : " + lists._tm;
                    holder._time.Text = "Time : " + lists._td;
                }
                else if (Option == MyEnum.LT_Activity_Options.task_single_assign.ToString() && lists._sid == _me._uid)
                {
                    holder._lout_user.Visibility = ViewStates.Gone;
                    holder._task.Text = "Task : " + lists._tm;
                    holder._feedback.Text = "Feedback : " + lists._fm;
                    holder._assign_by.Text = "Assigned By : " + lists._tb;
                    holder._time.Text = "Time : " + lists._td;

                    // An empty _fm hides the feedback line. Any other value, including null,
                    // leaves it shown with its prefix.
                    if (lists._fm == "")
                    {
                        holder._feedback.Visibility = ViewStates.Gone;
                    }


                }

                else
                {
                    // In the full row, the person fields come from _snm, _sdg, _sde and _slo,
                    // while the picture URL below uses _id.
                    holder._name.Text = lists._snm;
                    holder._desig.Text = lists._sdg;
                    holder._dept.Text = lists._sde;
                    holder._loc.Text = lists._slo;
                    holder._task.Text = "Task : " + lists._tm;
                    holder._feedback.Text = "Feedback : " + lists._fm;
                    holder._assign_by.Text = "Assigned By : " + lists._tb;
                    holder._time.Text = "Time : " + lists._td;
                    holder._checkbox.Checked = lists._ha;
                    // Tag holds the position for CheckBox_Checked_Changed. The handler is removed
                    // before it is added, so a rebound checkbox keeps a single subscription.
                    holder._checkbox.Tag = position;
                    holder._checkbox.Click -= CheckBox_Checked_Changed;
                    holder._checkbox.Click += CheckBox_Checked_Changed;

                    if (lists._fm == "")
                    {
                        holder._feedback.Visibility = ViewStates.Gone;
                    }

                    try
                    {
                        // The picture URL combines the task's _id with the current user's _cc.
                        string url = new MyCommon_BLL().Get_User_Image_URL_UserId(lists._id, _me._cc);
                        new ImageHelper().Load_Image(url, holder._user_image);
                    }
                    catch (System.Exception ex)
                    {
                    }
                }


            }
            _view.StartAnimation(AnimationUtils.LoadAnimation(_context, Resource.Animation.animation_slide_in_left));
            return _view;
        }
        /// <summary>
        /// Stores the toggled state in the item's _ha at the position held in Tag. The full-row
        /// branch reads it back into the checkbox the next time that position is bound.
        /// </summary>
        void CheckBox_Checked_Changed(object sender, System.EventArgs e)
        {
            var checkbox = sender as CheckBox;
            int positon = (int)checkbox.Tag;
            this._list[positon]._ha = checkbox.Checked;
            checkbox.Checked = this._list[positon]._ha;
        }
        /// <summary>
        /// Holds the views found once per inflated row. It is kept as the row's tag under
        /// combine_tag_viewholder and read back on every bind.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _desig;
            public TextView _dept;
            public TextView _loc;
            public TextView _task;
            public TextView _feedback;
            public TextView _assign_by;
            public TextView _time;
            public ImageViewAsync _user_image;
            public CheckBox _checkbox;
            public LinearLayout _lout_user;
        }
    }
}
