// Stand-in for the parts of Mono.Android that NorteRix's Android head calls (no Android workload is served).
using System;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Content
{
    public class Context { }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        protected virtual void OnPause() { }

        public virtual void OnBackPressed() => IsFinishing = true;

        public void FinishAffinity() => IsFinishing = true;

        // The system's side: the phone creates the activity and sends it to the background.
        public void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformPause() => OnPause();
    }
}
