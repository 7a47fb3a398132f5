/*
 * Runs the Android head end to end on the stubs and checks the lines they print: "page:" for a web
 * view load, "handed to another app:" for a URI opened outside, "alert:" for an alert and
 * "OneSignal:" for push calls. xUnit makes a new instance for each test, so each test gets its own
 * MainActivity and screen. The connectivity test changes links with the ip command, so it needs a
 * network namespace of its own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using NorteRix.Droid;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Xunit;

namespace NorteRix.Tests
{
    // Each test starts MainActivity as the phone does and reads what the screen shows.
    public class AppTests
    {
        /// <summary>
        /// Every in-app URL is built from this; the start page IndexForApp.html sits at the site
        /// root, outside this path.
        /// </summary>
        const string Portal = "https://school-portal.example/School/";
        readonly StringWriter _screen = new StringWriter();
        readonly MainActivity _activity = new MainActivity();
        /// <summary>
        /// The expected player id; the DeviceInfo stub reads it from /etc/machine-id.
        /// </summary>
        readonly string _deviceId = CrossDeviceInfo.Current.Id;

        public AppTests()
        {
            // The flag is static: a new process starts with it cleared.
            SchoolPage._variableIsAppStart = 0;
            // Set before PerformCreate, so the OneSignal lines and the start page line from
            // start-up land in _screen.
            Console.SetOut(_screen);
            _activity.PerformCreate(null);
        }

        string Tap(string url)
        {
            // Cleared first so the result holds only what this one tap printed.
            _screen.GetStringBuilder().Clear();
            _activity.TapLink(url);
            return _screen.ToString();
        }

        static string Page(string url) => "page: " + url + Environment.NewLine;

        [Fact]
        public void StartShowsThePortalAndRegistersTheDeviceForPush()
        {
            Assert.Equal(_deviceId, SchoolPage._variablePlayerIdIOS);
            Assert.Contains("OneSignal: external user id " + _deviceId, _screen.ToString());
            Assert.EndsWith(Page("https://school-portal.example/IndexForApp.html"), _screen.ToString());
        }

        [Fact]
        public void TappedPortalLinkLoadsInTheApp()
        {
            Assert.Equal(Page(Portal + "PageContent/Notice.aspx"), Tap(Portal + "PageContent/Notice.aspx"));
        }

        [Theory]
        [InlineData(Portal + "Docs/fees.pdf")]
        [InlineData(Portal + "Download.aspx?file=homework.docx")]
        [InlineData(Portal + "Report_ViewerStd.aspx?Id=3")]
        [InlineData("https://meet.google.com/abc-defg-hij")]
        [InlineData("https://us02web.zoom.us/j/123456")]
        [InlineData(Portal + "FeeReceipt.aspx?Id=3")]
        [InlineData(Portal + "ReceiptGenerate.aspx?Id=3")]
        [InlineData("upi://pay?pa=school@bank&am=10")]
        public void FilesAndOutsidePagesAreHandedToThePhone(string url)
        {
            // Built through Uri because OpenUriAction prints a Uri; it must be the only line, so
            // no page loads in the app.
            Assert.Equal("handed to another app: " + new Uri(url) + Environment.NewLine, Tap(url));
        }

        // A landing sets the flag and saves the device id ({id}); nothing after the Stdregno key saves nothing.
        [Theory]
        [InlineData("Student/StudentIndex.aspx?Stdregno=1234", "Student/PlayerIdSave.aspx?stdregno=1234&playerId={id}")]
        [InlineData("Student/StudentIndex.aspx?Stdregno=", "Student/StudentIndex.aspx?Stdregno=")]
        [InlineData("PageContent/DashBoard.aspx?Id=77", "PageContent/PlayerIdSave.aspx?Id=77&playerId={id}")]
        public void LandingSetsTheFlagAndSavesTheDeviceId(string landing, string shown)
        {
            // One page line only, as the stub web view prints just the newest navigation left
            // uncancelled once no Navigating handler is still running:
            // StudentIndex.aspx?Stdregno=1234 shows PlayerIdSave.aspx?stdregno=1234&playerId=
            // followed by the device id.
            Assert.Equal(Page(Portal + shown.Replace("{id}", _deviceId)), Tap(Portal + landing));
            Assert.Equal(1, SchoolPage._variableIsAppStart);
        }

        [Fact]
        public void LoginAfterLandingGoesToThanksWhichClearsTheFlag()
        {
            Tap(Portal + "Student/StudentIndex.aspx?Stdregno=1234");
            Assert.Equal(Page(Portal + "Student/Thanks.aspx"), Tap(Portal + "Student/StudentLogin.aspx"));
            Assert.Equal(0, SchoolPage._variableIsAppStart);
            Assert.Equal(Page(Portal + "Login.aspx"), Tap(Portal + "Login.aspx"));
        }

        [Fact]
        public void BackStepsThroughHistoryThenClosesTheApp()
        {
            Tap(Portal + "PageContent/Notice.aspx");
            Tap(Portal + "PageContent/Timetable.aspx");
            _screen.GetStringBuilder().Clear();
            // History is start page, Notice, Timetable. Each press drops the last entry and loads
            // the new last entry. The two presses print Notice and then the start page, which
            // leaves one entry and CanGoBack false.
            _activity.OnBackPressed();
            _activity.OnBackPressed();
            Assert.Equal(Page(Portal + "PageContent/Notice.aspx") + Page("https://school-portal.example/IndexForApp.html"), _screen.ToString());
            Assert.False(_activity.IsFinishing);
            // In the stub only the base back handler or FinishAffinity set IsFinishing, so this
            // press must close the app.
            _activity.OnBackPressed();
            Assert.True(_activity.IsFinishing);
        }

        [Fact]
        public void SentToTheBackgroundTheAppCloses()
        {
            // OnPause only sends Sleep, so the app's own sleep handling must finish the activity.
            _activity.PerformPause();
            Assert.True(_activity.IsFinishing);
        }

        [Fact]
        public void LosingTheConnectionShowsTheWarning()
        {
            // Only loopback may exist, so the veth pair added below alone decides network
            // availability.
            Assert.True(NetworkInterface.GetAllNetworkInterfaces().All(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback),
                "Run the tests with the README's command: this test needs a network namespace of its own.");
            var connected = new ManualResetEventSlim();
            CrossConnectivity.Current.ConnectivityChanged += (sender, e) => { if (e.IsConnected) connected.Set(); };
            try
            {
                Ip("link add v0 type veth peer name v1");
                Ip("link set v0 up");
                Ip("link set v1 up");
                Assert.True(connected.Wait(TimeSpan.FromSeconds(10)));
                // Console.SetOut wraps _screen in a synchronized writer that locks on itself, so
                // this lock keeps the clear from racing a write from the network event's thread.
                lock (Console.Out)
                    _screen.GetStringBuilder().Clear();
                Ip("link set v1 down");
                const string warning = "alert: Warning Message / Please check your Internet connection [OK]";
                Assert.True(SpinWait.SpinUntil(() => { lock (Console.Out) return _screen.ToString().Contains(warning); }, TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // Deleting one end of a veth pair removes both, and finally does it even when an
                // assert has failed.
                Ip("link del v0");
            }
        }

        static void Ip(string arguments)
        {
            using var ip = Process.Start("ip", arguments);
            ip.WaitForExit();
            Assert.Equal(0, ip.ExitCode);
        }
    }
}
