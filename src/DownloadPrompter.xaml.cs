/*
 * A WPF dialog that reports the result of an update check and, when an update exists, lets the
 * user pick one of two download mirrors before handing off to DownloadManager.GetUpdate. The main
 * constructor reads a version, two URLs and a country code from an object array. It disables
 * mirrors whose flag is absent and preselects a mirror by country. It watches both radio buttons'
 * IsChecked so that OK becomes enabled once a choice is made. With no mirrors, it hides Cancel and
 * the mirror grid and resizes for either "no updates" or "server unreachable".
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Forms;


namespace TaskZallevan.Updater.Prompt
{
    /// <summary>
    /// Interaction logic for DownloadPrompter.xaml
    /// </summary>
    public partial class DownloadPrompter : Window, System.Windows.Interop.IWin32Window
    {
        Version rVer;
        Uri primaryUrl;
        Uri secondaryUrl;
        string Country_Code;
        /// <summary>
        /// Set when no mirrors were offered; OK then just closes the dialog.
        /// </summary>
        bool _noMirrors;
        /// <summary>
        /// Becomes true on the first mirror change event and is never reset, so OK stays enabled
        /// afterwards.
        /// </summary>
        bool _selectionMade;
        /// <summary>
        /// The screen the dialog centers on and passes to the download step.
        /// </summary>
        Screen screen;
       
        #region BEGIN API
        /// <summary>
        /// Used as bit flags: 1 | 2 = 3 offers both mirrors, while 1 alone disables the Europe
        /// button.
        /// </summary>
        public enum AvailableMirrors
        { None = -1, PrimaryMirror = 1, SecondaryMirror = 2 };
        AvailableMirrors ChosenMirror = AvailableMirrors.None;

        /// <summary>
        /// Observes IsChecked on the two radio buttons in code, since no XAML handler is wired for
        /// them.
        /// </summary>
        System.ComponentModel.DependencyPropertyDescriptor dpdMirrorSelected = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
            System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
            typeof(System.Windows.Controls.RadioButton));

        public DownloadPrompter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When mirrors is not None, values must hold at least four items: version, primary URL,
        /// secondary URL and country code.
        /// </summary>
        public DownloadPrompter(String status, AvailableMirrors mirrors, Object[] values, Screen pScreen, bool ServerContactFailed)
        {
            InitializeComponent();
            WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            // Centering waits for Loaded because ActualWidth and ActualHeight are only measured
            // after layout.
            this.Loaded += (sender, e) => { CenterWindow(); };
            dpdMirrorSelected.AddValueChanged(rdoEuropeMirror, MirrorSelection_Changed);
            dpdMirrorSelected.AddValueChanged(rdoUSAMirror, MirrorSelection_Changed);
            // The descriptor holds its handlers for good, so they are removed when the window closes.
            this.Closed += (sender, e) =>
            {
                dpdMirrorSelected.RemoveValueChanged(rdoEuropeMirror, MirrorSelection_Changed);
                dpdMirrorSelected.RemoveValueChanged(rdoUSAMirror, MirrorSelection_Changed);
            };
            lblStatus.Text = status;
            // A null screen falls back to the primary screen.
            screen = pScreen != null ? pScreen : Screen.PrimaryScreen;
            if (mirrors != AvailableMirrors.None)//there is an update
            {
                // A null or empty array closes the dialog before any mirror setup runs.
                if (values == null || values.Length == 0) { Close(); return; } //something went wrong getting assembly info from server
                Title = "New Updates Found";
                //go ahead and get the info
                rVer = new Version(values[0].ToString());
                // An empty string leaves the matching URL null.
                String s = values[1].ToString();
                if (!string.IsNullOrEmpty(s))
                    primaryUrl = new Uri(s);
                s = values[2].ToString();
                if (!string.IsNullOrEmpty(s))
                    secondaryUrl = new Uri(s);
                if (!string.IsNullOrEmpty(values[3].ToString()))
                    Country_Code = values[3].ToString();

                //should a mirror be disabled?
                if ((mirrors & AvailableMirrors.SecondaryMirror) != AvailableMirrors.SecondaryMirror)
                    rdoEuropeMirror.IsEnabled = false;
                if ((mirrors & AvailableMirrors.PrimaryMirror) != AvailableMirrors.PrimaryMirror)
                    rdoUSAMirror.IsEnabled = false;


                // Checking a button below raises MirrorSelection_Changed, which enables OK again.
                btnOk.IsEnabled = false;//wait for the user to pick an option

                // Without a country code nothing is preselected, so the user must choose before OK
                // is enabled.
                if (!string.IsNullOrEmpty(Country_Code))
                {

                    // Countries in the Americas prefer the USA (primary) mirror and all others
                    // prefer Europe, falling back to the other button when the preferred one is
                    // disabled.
                    if (IsNorthSouthAmericanCountry(Country_Code))
                    {
                        if (rdoUSAMirror.IsEnabled)
                            rdoUSAMirror.IsChecked = true;
                        else
                            rdoEuropeMirror.IsChecked = true;
                    }
                    else
                    {
                        if (rdoEuropeMirror.IsEnabled)
                            rdoEuropeMirror.IsChecked = true;
                        else
                            rdoUSAMirror.IsChecked = true;
                    }
                }
                btnOk.Content = "Download";
                MirrorGrid.Visibility = System.Windows.Visibility.Visible;

            }
            else
            {
                _noMirrors = true;
                // Cancel's margin is copied so the lone OK button takes Cancel's place.
                System.Windows.Thickness t = btnCancel.Margin;

                btnCancel.Visibility = System.Windows.Visibility.Hidden;
                btnOk.Margin = t;

                MirrorGrid.Visibility = System.Windows.Visibility.Hidden;
                if (!ServerContactFailed)
                {
                    Title = "No Updates Found";
                    Height -= 65;
                }
                else
                {
                    Title = "Could Not Contact Server";
                    // The 65 pixels removed from the window in the no-update case go to the status
                    // label here instead.
                    lblStatus.Height += 65;
                }
                
            }
           
        }
        private static string[] NorthSouthAmericanCountryCodes = new string[] { "US", "CA", "MX", "BS", "GT", "BZ", 
            "BM", "NI", "CR", "HN", "PA",  "PR",  "DO",  "CU",  "JM",  "GL",  "VE",  "GY",  
            "SR",  "GF",  "EC",  "PE",  "BR",  "BO",  "PY",  "CL",  "AR", "UY", "FK"};

        /// <summary>
        /// The match is exact and case-sensitive, so "us" or "USA" returns false.
        /// </summary>
        bool IsNorthSouthAmericanCountry(String code)
        {
            if (!string.IsNullOrEmpty(code))
                if (code.Length.Equals(2) && NorthSouthAmericanCountryCodes.Contains(code)) return true;
            return false;
        }

        private void CenterWindow()
        {
            // Midpoint of the working area minus half the window size: for an area from 0 to 1920
            // and ActualWidth 400, Left is 960 - 200 = 760.
            Left = (screen.WorkingArea.Left + screen.WorkingArea.Right) / 2 - ActualWidth / 2;
            Top = (screen.WorkingArea.Top + screen.WorkingArea.Bottom) / 2 - ActualHeight / 2;
        }


        /// <summary>
        /// Maps the sending button to its mirror value: Europe gives SecondaryMirror and USA gives
        /// PrimaryMirror.
        /// </summary>
        private void MirrorSelection_Changed(object sender, EventArgs e)
        {
            // Only a sender of exactly the RadioButton type is considered.
            if (!sender.Equals(null) && sender.GetType().Equals(typeof(System.Windows.Controls.RadioButton)))
            {
                System.Windows.Controls.RadioButton rdo = sender as System.Windows.Controls.RadioButton;
                if (!rdo.Equals(null))
                {
                    if (rdo.Equals(rdoEuropeMirror))
                    {
                        _selectionMade = true;
                        ChosenMirror = AvailableMirrors.SecondaryMirror;
                    }
                    else if (rdo.Equals(rdoUSAMirror))
                    {
                        _selectionMade = true;
                        ChosenMirror = AvailableMirrors.PrimaryMirror;
                    }
                }
            }
            if (_selectionMade)
            {
                btnOk.IsEnabled = true;
            }
        }
        #endregion
        #region EVENT HANDLERS

        
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With no mirrors, OK only closes; otherwise it requires a selection and then starts the
        /// download.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            //do the download
            if (_noMirrors)
            {
                Close();
            }
            else
            {
                if (!_selectionMade)
                {
                    System.Windows.MessageBox.Show("Please select one of the available mirrors.");
                    return;
                }
                else
                {
                    if (!ChosenMirror.Equals(AvailableMirrors.None))
                    {
                        // The dialog is hidden during the download and closed only after GetUpdate
                        // returns; the boolean argument is true when the primary mirror was
                        // chosen.
                        Hide();
                        DownloadManager.GetUpdate(primaryUrl, secondaryUrl, ChosenMirror.Equals(AvailableMirrors.PrimaryMirror), screen, this);
                        Close();
                    }
                }
            }


        }

        /// <summary>
        /// Lets this window act as a native owner by exposing its HWND, which is IntPtr.Zero until
        /// the window has been shown.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return new WindowInteropHelper(this).Handle;
            }
        }
        #endregion
    }
}
