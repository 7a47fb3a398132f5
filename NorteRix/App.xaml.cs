/*
 * Sets up the app: the device id goes into SchoolPage's static field before a SchoolPage becomes
 * the navigation root, then OneSignal push is initialised, the user is prompted and the same id
 * becomes the external user id. Whenever the app sleeps, a platform service is asked to close it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;
using OneSignalSDK.Xamarin;

namespace NorteRix
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            getID(CrossDeviceInfo.Current.Id, "");
            MainPage = new NavigationPage( new SchoolPage());

            OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");

            OneSignal.Default.PromptForPushNotificationsWithUserResponse();

            OneSignal.Default.SetExternalUserId(CrossDeviceInfo.Current.Id);


            

        }

        private void getID(string playerID, string pushToken)
        {
            SchoolPage._variablePlayerIdIOS = playerID;
        }
        protected override void OnStart()
        {
          
        }

        protected override void OnSleep()
        {
          Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                var back = DependencyService.Get<ICloseApplication>();
                // The null-conditional call skips closing when no platform registers
                // ICloseApplication.
                back?.closeApplication();

            });
        }

        protected override void OnResume()
        {

        }


    }
}
