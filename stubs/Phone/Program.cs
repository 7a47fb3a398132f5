// Stand-in for the phone: starts the activity marked MainLauncher, then takes the user's taps from stdin:
// a URL taps a link to it, "back" presses back, "home" sends the app to the background.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Xamarin.Forms.Platform.Android;

var launcher = typeof(NorteRix.Droid.MainActivity).Assembly.GetTypes()
    .First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
var activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
activity.PerformCreate(null);
string line;
while (!activity.IsFinishing && (line = Console.ReadLine()) != null)
{
    if (line == "back")
        activity.OnBackPressed();
    else if (line == "home")
        activity.PerformPause();
    else if (line != "")
        activity.TapLink(line);
}
if (activity.IsFinishing)
    Console.WriteLine("app closed");
