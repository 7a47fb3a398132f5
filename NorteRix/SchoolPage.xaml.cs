/*
 * Hosts the school portal in a WebView and steers its navigation by substring tests on each
 * outgoing URL. Document, report, receipt, meeting and UPI links are cancelled and handed to the
 * device through Device.OpenUri. Student index and dashboard URLs instead redirect the WebView to
 * a PlayerIdSave.aspx request carrying the extracted id. The static flag _variableIsAppStart, set
 * on those pages and cleared on Thanks.aspx, keeps the user off the login pages. Connection loss
 * raises an alert, and the back button walks WebView history first.
 */
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchoolPage : ContentPage
    {
        /// <summary>
        /// Appended as the playerId query value whenever a PlayerIdSave.aspx URL is built below.
        /// </summary>
        public static string _variablePlayerIdIOS;
        /// <summary>
        /// Set to 1 after a student index or dashboard URL and to 0 after Thanks.aspx; while it is
        /// 1, login page navigations are redirected.
        /// </summary>
        public static int _variableIsAppStart;
        public static string _variableFilePath;
        public static Action BackPressed;

        public SchoolPage()
        {
            InitializeComponent();
            // The handler only reacts when the new state reports no connection.
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
        }
        private async void Current_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            if (!e.IsConnected)
            {
                await DisplayAlert("Warning Message", "Please check your Internet connection", "OK");
            }
        }
        
        protected void WebOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // This check runs before the flag test, so the Thanks.aspx navigation caused by the
            // redirect below clears the flag and a later login is allowed.
            if (e.Url.Contains(@"Thanks.aspx"))
            {
                _variableIsAppStart = 0;
            }
         
            if (_variableIsAppStart == 1)
            {
                if (e.Url.Contains(@"Login.aspx") || e.Url.Contains(@"StudentLogin.aspx"))
                {
                    Uri LoginUrl = new Uri("https://school-portal.example/School/Student/Thanks.aspx");
                    Browser.Source = LoginUrl;
                    // Cancelling stops the login page from loading; the Thanks.aspx source set
                    // just above loads instead.
                    e.Cancel = true;
                }

            }
            // These are plain substring tests anywhere in the URL, so ".doc" also matches ".docx"
            // and an extension inside a query string also counts.
            if ((e.Url.Contains(@".pdf") || e.Url.Contains(@".xls") || e.Url.Contains(@".xlsx") || e.Url.Contains(@".doc") ||
               e.Url.Contains(@".docx") || e.Url.Contains(@".jpg") || e.Url.Contains(@".jpeg") || e.Url.Contains(@".png")
                  || e.Url.Contains(@".gif") || e.Url.Contains(@".ppt") || e.Url.Contains(@".pptx")))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
            }
            else if ((e.Url.Contains(@"Report_ViewerStd.aspx")))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
            }

            //Live Class Url
            else if (e.Url.Contains(@"meet.google.com/"))
            {
                // Meeting links leave the WebView through the device's URI handler.
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
            }
            else if ((e.Url.Contains(@"us02web.zoom.us/j/")))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
            }
            else if ((e.Url.Contains(@"FeeReceipt.aspx")))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
            }
            else if ((e.Url.Contains(@"ReceiptGenerate.aspx")))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
            }
            else if ((e.Url.Contains(@"upi://pay?pa")))
            {
                try
                {
                    // In both paths the navigation is cancelled, even when opening the custom upi
                    // scheme throws.
                    Device.OpenUri(new Uri(e.Url));
                    e.Cancel = true;
                }
                catch (Exception ex)
                {
                    e.Cancel = true;
                }
            }
            else if (e.Url.Contains(@"StudentIndex.aspx?Stdregno="))
            {
                _variableIsAppStart = 1;
                // Both host forms of the page path and the query key are stripped, leaving the
                // registration number; for example, .../StudentIndex.aspx?Stdregno=123 becomes
                // "123".
                var sID = e.Url.ToString().Replace(@"https://www.school-portal.example/School/Student/StudentIndex.aspx", "").Replace(@"https://school-portal.example/School/Student/StudentIndex.aspx", "").Replace(@"?Stdregno=", "");

                // An empty result means nothing followed the key, so no PlayerIdSave request is
                // made.
                if (sID != "")
                {
                    try
                    {
                        var DeviceId = "";
                        if (DeviceId == "")
                        {
                            DeviceId = _variablePlayerIdIOS;
                            Uri urlIOS = new Uri("https://school-portal.example/School/Student/PlayerIdSave.aspx?stdregno=" + sID + "&playerId=" + DeviceId);
                            this.Browser.Source = urlIOS;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            else if ((e.Url.Contains(@"DashBoard.aspx?Id=")))
            {
                _variableIsAppStart = 1;
                // This uses the same extraction as the student branch; for example,
                // .../DashBoard.aspx?Id=45 becomes "45".
                var sID = e.Url.ToString().Replace(@"https://www.school-portal.example/School/PageContent/DashBoard.aspx", "").Replace(@"https://school-portal.example/School/PageContent/DashBoard.aspx", "").Replace(@"https://www.school-portal.example/School/PageContent/DashBoard.aspx", "").Replace(@"https://school-portal.example/School/PageContent/DashBoard.aspx", "").Replace(@"?Id=", "");
                if (sID != "")
                {
                    try
                    {
                        var DeviceId = "";
                        Uri urlIOS2 = new Uri("https://school-portal.example/School/PageContent/PlayerIdSave.aspx?Id=" + sID + "&playerId=" + DeviceId);
                        this.Browser.Source = urlIOS2;
                        if (DeviceId == "")
                        {
                            DeviceId = _variablePlayerIdIOS;
                            Uri urlIOS = new Uri("https://school-portal.example/School/PageContent/PlayerIdSave.aspx?Id=" + sID + "&playerId=" + DeviceId);
                            this.Browser.Source = urlIOS;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }           
        }
        /// <summary>
        /// Returning true consumes the press after stepping back in the WebView; only when there is
        /// no history does the base run, and false is returned.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Browser.CanGoBack)
            {
                Browser.GoBack();
                return true;
            }
            else
            {
                base.OnBackButtonPressed();
                return false;
            }
        }
    }
}
