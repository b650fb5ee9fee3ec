/*
 * Writes PDF bytes to a file and hands it to another app for viewing through a view intent. The
 * activity itself only loads its layout on creation. Any exception while writing or launching is
 * caught, and its message goes to MyMessageForm.Information_Message with this activity.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using System;
using Java.IO;
using Android.Webkit;
using Android.Net;
using System.IO;

namespace ERP
{
    [Activity(Label = "PDFView_Activity")]

    public class PDFView_Activity : Activity
    {
        // Path of the current user's private storage folder
        string _userFolder = Android.App.Application.Context.FilesDir.Path;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.pdfview_activity);
            FindViews();
        }
        private void FindViews()
        {

        }

        public void OpenFile(byte[] bytes,string file_name)
        {

            try
            {

                // The file goes straight into the external storage root, and WriteAllBytes
                // overwrites any existing file with the same name.
                string filePath = Android.OS.Environment.ExternalStorageDirectory.Path + "/" + file_name;
                System.IO.File.WriteAllBytes(filePath, bytes);
                     
                // Create the file.
                Java.IO.File file = new Java.IO.File(filePath);

                file.SetReadable(true);
                var uri = Android.Net.Uri.FromFile(file);
                // Change For Android 7.0
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {
                    // From API 24, plain file URIs cannot be shared with other apps, so a
                    // FileProvider content URI is used instead, under the authority package name
                    // plus ".provider".
                    uri = AndroidX.Core.Content.FileProvider.GetUriForFile(this, PackageName + ".provider", file);
                }

                Intent intentView = new Intent(Intent.ActionView);
                intentView.SetDataAndType(uri, "application/pdf");
                // GrantReadUriPermission lets the receiving viewer read the content URI.
                intentView.SetFlags(ActivityFlags.NewTask | ActivityFlags.NewDocument | ActivityFlags.GrantReadUriPermission);

                this.StartActivity(intentView);

            }
            catch (Exception e)
            {
                new MyMessageForm().Information_Message(this, e.Message);
            }

        }

    }
}
