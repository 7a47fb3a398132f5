/*
 * Registered through DependencyService, it closes the app by calling FinishAffinity on the
 * Activity that Forms.Init stored in Forms.Context.
 */
using Android.App;
using NorteRix.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(CloseApplication))]
namespace NorteRix.Droid
{
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            var activity = (Activity)Forms.Context;
            activity.FinishAffinity();
        }
    }
}
