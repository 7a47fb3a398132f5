// Stand-in for the parts of Mono.Android that NorteRix's Android head calls (no Android workload is served).
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
