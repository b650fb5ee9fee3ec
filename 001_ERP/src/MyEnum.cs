namespace ERP
{
    /* Where a member is sent to the web service or compared with a string (ToString), its name is the value. */
    public class MyEnum
    {
        #region Activity Option
        /* "option" of the report and task screens */
        public enum LT_Activity_Options
        {
            attendance,
            location_service_off,
            travellling,
            task_repot,
            task_report_own,
            task_single_assign,
            task_single_own,
            task_pending,
            task_done,
            visit_report,
            tour_report,
            bill_report,
            vehicle_report,
            collection_report,
            leave_report
        }

        /* Dashboard item (_op1) */
        public enum Dashboard
        {
            active,
            in_done,
            in_pending,
            out_done,
            out_pending,
            delay_less,
            delay_over,
            not_found_today,
            tour,
            not_tour,
            traveling,
            bill,
            collection,
            total_visit,
            visit_done,
            visit_not_done,
            task_all,
            task_single_assign,
            task_single_own
        }

        /* "option" of the sales order screens */
        public enum Order
        {
            new_order,
            all_order_view,
            invoice_pending,
            delivery_pending
        }

        /* "option" of LT_Customer_Visit_Activity and the visit search it opens */
        public enum LT_Customer_Option
        {
            Visit_Search_From_Call_List = 1,
            Visit_Entry_From_Call_List_View = 2,
            Visit_View = 3
        }

        /* "option" of LT_Current_Location_UI_Activity */
        public enum LT_User_Location_Point_Options
        {
            Single_History = 1,
            Single_MapView = 2
        }

        public enum DialogDate
        {
            FollowUp = 1
        }

        public enum ImageSize
        {
            High,
            Medium
        }

        public enum LT_ListView_Types
        {
            Geo_Location_Point_Items = 1
        }
        #endregion

        #region Operation
        public enum Operation_Type
        {
            Insert = 1,
            Update = 2,
            Delete = 3
        }

        /* LT_Location_BO._Proc_Option : 1 for Save */
        public enum LT_Location_Track_Options
        {
            M_Ins = 1
        }

        /* LT_User_BO._op of Get_Lt_User_Location_Info_Current */
        public enum LT_User_Location_Info_Options
        {
            Single_Office_Dept_Loc_Wise = 1
        }

        /* LT_Report_BO._option of Report_Get_User_Attendance_Report */
        public enum User_Attendance_Report
        {
            Pivot_Device_Wise = 1
        }

        /* Sales_BO._op of Get_Sales_Order_Customer */
        public enum Sales_Function_For_Android
        {
            customer_order = 11
        }

        /* mode of the Google direction API */
        public enum GoogleMap_Direction_Mode
        {
            driving
        }

        public class Method
        {
            public enum Get_Customer_Level_01_Info_By_Salesman
            {
                This_Day_Route = 1
            }
        }
        #endregion
    }
}
