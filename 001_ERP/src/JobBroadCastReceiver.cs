/*
 * Starts the Location_Service_Normal service whenever this receiver gets a broadcast. The
 * attributes register it in the generated manifest for the boot-completed action, at low priority.
 * OnReceive checks for a null intent and for the boot action, but every branch makes the same
 * start call on a thread-pool task. That call uses a foreground start on Android 8.0 and later and
 * a plain start before that, and any exception it throws is swallowed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using System.Threading.Tasks;

namespace ERP
{


    [BroadcastReceiver]
    [IntentFilter(new[] { Intent.ActionBootCompleted }, Priority = (int)IntentFilterPriority.LowPriority)]
    public class JobBroadCastReceiver : BroadcastReceiver
    {

        public override void OnReceive(Context context, Intent intent)
        {

            if (intent != null)
            {

                if (ISActionBootCompleted(intent))
                {

                    // The start runs on a thread-pool task so OnReceive returns at once; the
                    // lambda awaits nothing, so it runs straight through on that thread.
                    Task.Run(async () =>
                    {

                        try
                        {
                            // From API 26 a background app may not start a plain service, so
                            // StartForegroundService is used, and Android then expects the service
                            // to call StartForeground shortly after.
                            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                            {

                                Android.App.Application.Context.StartForegroundService(new Intent(context, typeof(Location_Service_Normal)));

                            }
                            else
                            {

                                Android.App.Application.Context.StartService(new Intent(context, typeof(Location_Service_Normal)));

                            }

                        }
                        catch (Exception)
                        {
                        }

                    });

                }
                else
                {

                    // Any other action starts the same service in the same way.
                    Task.Run(async () =>
                    {

                        try
                        {
                            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                            {

                                Android.App.Application.Context.StartForegroundService(new Intent(context, typeof(Location_Service_Normal)));

                            }
                            else
                            {
                                Android.App.Application.Context.StartService(new Intent(context, typeof(Location_Service_Normal)));

                            }

                        }
                        catch (Exception)
                        {
                        }

                    });

                }
            }
            else
            {
                // Even a null intent starts the service.
                Task.Run(async () =>
                {

                    try
                    {
                        if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                        {

                            Android.App.Application.Context.StartForegroundService(new Intent(context, typeof(Location_Service_Normal)));

                        }
                        else
                        {
                            Android.App.Application.Context.StartService(new Intent(context, typeof(Location_Service_Normal)));

                        }

                    }
                    catch (Exception)
                    {
                    }

                });

            }


        }


        // Compares the action with the literal boot-completed string by exact match; a null Action
        // gives false.
        bool ISActionBootCompleted(Intent intent)
        {
            if (intent.Action == "android.intent.action.BOOT_COMPLETED")
            {
                return true;
            }
            return false;
        }
    }

}
