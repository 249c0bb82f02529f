/*
 * Startup arguments decide which application to check, which installed version to compare against,
 * and which monitor to use. A background thread then fetches the remote version information and
 * compares it with the installed version. It marshals a DownloadPrompter window onto the UI
 * dispatcher with one of three messages: up to date, newer version with its available mirrors, or
 * service problem. The static properties are filled in once at startup and read later by the
 * worker thread, so startup must finish setting them before CheckForUpdates runs.
 */
using System;
using System.Windows;
using TaskZallevan.Updater.SofwareServices;
using System.Threading;
using TaskZallevan.Updater.Progress;
using TaskZallevan.Updater.Prompt;

namespace TaskZallevan.Updater
{
    public partial class App : Application
    {
        /// <summary>
        /// Sent to the service as the application name. It stays null when the first argument is
        /// empty.
        /// </summary>
        public static string RemoteAppName { get; private set; }

        /// <summary>
        /// This is the screen the prompt is shown on. It stays null if a display name was given but
        /// no screen matched it.
        /// </summary>
        public static System.Windows.Forms.Screen Display { get; private set; }
        /// <summary>
        /// The installed version. It stays null when the second argument is empty, and then any
        /// remote version is treated as an update.
        /// </summary>
        public static Version version { get; private set; }

        private void Application_Startup(object sender, StartupEventArgs e)
        {            
            // The arguments must be exactly three, in order: application name, version string and
            // display name. Any other count exits silently without showing a window.
            if (e.Args.Length.Equals(3))
            {
                string appName = e.Args[0];
                string versionString = e.Args[1];
                string displayName = e.Args[2];
                if (!string.IsNullOrEmpty(appName))
                {
                    RemoteAppName = appName;
                }
                if (!string.IsNullOrEmpty(versionString))
                {
                    // Version's constructor throws on a string it cannot parse, such as "abc" or a
                    // single number like "3".
                    version = new Version(versionString);
                }
                if (!string.IsNullOrEmpty(displayName))
                {
                    // Every screen is checked and there is no break, so if several screens match,
                    // the last match wins.
                    for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; i++)
                    {
                        System.Windows.Forms.Screen s = System.Windows.Forms.Screen.AllScreens[i];
                        if (s != null)
                        {
                            // The text after the last backslash of the device name is lowercased
                            // before comparing. For example, "\\.\DISPLAY2" becomes "display2",
                            // which matches the argument "Display2".
                            string devName = s.DeviceName.Substring(s.DeviceName.LastIndexOf("\\") + 1).ToLower();
                            displayName = displayName.ToLower();
                            if (string.CompareOrdinal(devName, displayName) == 0)
                            {
                                Display = s;
                            }
                        }
                    }                                        
                }
                else
                {
                    Display = System.Windows.Forms.Screen.PrimaryScreen;
                }
                // Display may be null here if no screen matched the given name.
                CheckForUpdates(Display);
            }
            else
            {
                Environment.Exit(0);
            }
        }

        private void CheckForUpdates(System.Windows.Forms.Screen targetScreen)
        {
            // The network call runs off the UI thread. Windows are created only through the
            // dispatcher. The thread is set to STA before Start, since apartment state can only be
            // set on a thread that has not started.
            Thread t = new Thread(() =>
            {
                object[] obj = GetRemoteVersion();
                if (obj != null && obj.Length > 0)
                {
                    // GetRemoteVersion stores a Version in slot 0. Its ToString output is parsed
                    // back into a Version here.
                    Version v = new Version(obj[0].ToString());
                    string link = obj[1].ToString();
                    Uri primaryLinkURI = null;
                    if (!string.IsNullOrEmpty(link))
                    {
                        primaryLinkURI = new Uri(link);
                    }
                    Uri secondaryLinkURI = null;
                    link = obj[2].ToString();
                    if (!string.IsNullOrEmpty(link))
                    {
                        secondaryLinkURI = new Uri(obj[2].ToString());
                    }
                    if (v != null)
                    {
                        DownloadPrompter dPrompter = null;
                        if (version != null && version.CompareTo(v) >= 0)
                        {
                            string msg = "No updates are available at this time.";
                            base.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // The whole remote result array is handed to the prompter along
                                // with the message and mirror flags.
                                dPrompter = new DownloadPrompter(msg, Prompt.DownloadPrompter.AvailableMirrors.None, obj, targetScreen, false);
                                dPrompter.Show();
                            }));
                        }
                        else
                        {
                            Prompt.DownloadPrompter.AvailableMirrors availableMirrors = Prompt.DownloadPrompter.AvailableMirrors.None;
                            if (primaryLinkURI != null && !string.IsNullOrEmpty(primaryLinkURI.AbsolutePath))
                            {
                                availableMirrors = Prompt.DownloadPrompter.AvailableMirrors.PrimaryMirror;
                            }
                            if (secondaryLinkURI != null && !string.IsNullOrEmpty(secondaryLinkURI.AbsolutePath))
                            {
                                // The flags are combined, so with both links set the result is
                                // PrimaryMirror | SecondaryMirror.
                                if (!availableMirrors.Equals(Prompt.DownloadPrompter.AvailableMirrors.None))
                                {
                                    availableMirrors = availableMirrors | Prompt.DownloadPrompter.AvailableMirrors.SecondaryMirror;
                                }
                                else
                                {
                                    availableMirrors = Prompt.DownloadPrompter.AvailableMirrors.SecondaryMirror;
                                }
                            }
                            // When neither link is set, no window is shown and the updater exits.
                            if (primaryLinkURI == null && secondaryLinkURI == null)
                            {
                                Environment.Exit(0);
                                return;
                            }
                            string msg = string.Format("Version {0} is available.\r\nWould you like to download it now?", v.ToString());
                            base.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                dPrompter = new DownloadPrompter(msg, availableMirrors, obj, targetScreen, false);
                                dPrompter.Show();
                            }));
                        }
                    }
                }
                else
                {
                    string msg = "The update service is experiencing some kind of issue at the moment.\r\n";
                    msg += "Please try again in a few minutes. If the problem persists, please contact us at:\r\n";
                    msg += "reporting@vendor.example";
                    base.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // obj is null or empty here but is still passed to the prompter. This is
                        // the only place the final argument is true.
                        DownloadPrompter dPrompter = new DownloadPrompter(msg, Prompt.DownloadPrompter.AvailableMirrors.None, obj, targetScreen, true);
                        dPrompter.Show();
                    }));
                }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }
        
        /// <summary>
        /// Returns an array the same length as the service's string array. Slot 0 holds the parsed
        /// Version and slots 1 to 3 hold the raw strings, which the caller reads as the primary
        /// link, the secondary link and one more value. It returns null when the host check fails
        /// or the call throws a web or SOAP error.
        /// </summary>
        public static object[] GetRemoteVersion()
        {
            bool isHostReachable = false;
            // A failed reachability check or service call returns null, and the caller reports that
            // as a service problem.
            if (DownloadManager.CanReachHost("vendor.example", out isHostReachable))
            {
                using (SofwareServices.SoftwareServices service = new SofwareServices.SoftwareServices())
                {
                    // Default Windows credentials are turned off so the fixed network credential
                    // below is the one sent.
                    service.UseDefaultCredentials = false;
                    service.Credentials = new System.Net.NetworkCredential("InternetGuest", "YOUR_PASSWORD");
                    string[] call;
                    try
                    {
                        call = service.GetVersionInfo(RemoteAppName);
                    }
                    catch (System.Net.WebException)
                    {
                        return null;
                    }
                    catch (System.Web.Services.Protocols.SoapException)
                    {
                        return null;
                    }
                    // At least four strings must come back, because indices 0 through 3 are read.
                    object[] data = new object[call.Length];
                    data[0] = new Version(call[0]);
                    data[1] = call[1];
                    data[2] = call[2];
                    data[3] = call[3];
                    return data;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
