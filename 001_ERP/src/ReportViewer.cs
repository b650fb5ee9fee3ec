/*
 * Saves report bytes to external storage and hands the file to another installed app to display.
 * It first checks write permission. If permission is missing, it only requests it and returns.
 * Otherwise it writes the file, builds a URI the viewer app can read, and starts an ACTION_VIEW
 * intent. The outcome is reported through Result_BO, and any failure text is placed in _Message.
 */
using System;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Webkit;
using AndroidX.Core.Content;
using Android;
using Android.Content.PM;
using AndroidX.Core.App;
using FFImageLoading;
using FFImageLoading.Views;
using Java.IO;
using Newtonsoft.Json;
using BO;
using System.IO;

namespace ERP
{
    public class ReportViewer : Activity
    {
        public Result_BO Show_Report(byte[] bytes, string file_name, string report_format)
        {
            Result_BO result_bo = new Result_BO();
            try
            {

                try // Runtime storage Permission
                {
                    // If permission is not yet granted, the method asks for it and returns with
                    // _Result true, without writing or opening anything. The user's answer arrives
                    // later, asynchronously.
                    if (ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new System.String[] { Manifest.Permission.WriteExternalStorage }, 1);
                        result_bo._Result = true;
                        return result_bo;
                    }
                }
                catch (Exception ee)
                {

                }

               

                Intent intent = new Intent(Intent.ActionView);
                // NewTask is required because the intent is started from the application context
                // rather than an activity.
                intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                
                string dirPath = MyStatic_Class._Report_Download_Path;

                // File name "Sales" with format "1" gives "<path>/Sales.PDF". Any other format
                // value gives ".Xls".
                string pdf_path = dirPath + "/" + file_name + "." + (report_format == "1" ? "PDF" : "Xls");
                // WriteAllBytes replaces any existing file with the same name.
                System.IO.File.WriteAllBytes(pdf_path, bytes);

                Java.IO.File file = new Java.IO.File(pdf_path);
                file.SetReadable(true);

                Android.Net.Uri path = null;
                try
                {
                    // A plain file URI, used only when the SDK check below does not replace it.
                    path = Android.Net.Uri.FromFile(file);
                }
                catch (Exception ers)
                {

                }

                try
                {
                    // Change For Android 7.0 
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                    {
                        // From API 24, passing a file URI to another app throws
                        // FileUriExposedException. A content URI from the FileProvider with
                        // authority "<package>.provider" is used instead.
                        path = FileProvider.GetUriForFile(Application.Context, Application.Context.ApplicationContext.PackageName + ".provider", file);
                    }
                    // Lets the receiving app read the content URI without needing storage
                    // permission itself.
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                }
                catch (Exception e2)
                {

                }
                // A format other than "1" or "2" leaves the intent with no data or type set.
                if (report_format == "1")
                {
                    intent.SetDataAndType(path, "application/pdf");
                }
                else if (report_format == "2")
                {
                    intent.SetDataAndType(path, "application/vnd.ms-excel");
                }

                // If no installed app handles the type, this throws ActivityNotFoundException,
                // which lands in the outer catch.
                Application.Context.StartActivity(intent);
                result_bo._Result = true;
            }
            catch (Exception ee)
            {
                result_bo._Result = false;
                // The exception's own message is appended after the install hint.
                result_bo._Message = "For report view please install another (WPS Office for excel and adobe reader for pdf) apps from google play store." + ee.Message;
            }
            return result_bo;
        }
    }
}
