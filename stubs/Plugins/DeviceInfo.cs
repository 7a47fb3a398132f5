// Stand-in for Xam.Plugin.DeviceInfo (not served): the device id is this machine's id.
using System.IO;

namespace Plugin.DeviceInfo
{
    public class CrossDeviceInfo
    {
        public static CrossDeviceInfo Current { get; } = new CrossDeviceInfo();

        public string Id => File.ReadAllText("/etc/machine-id").Trim();
    }
}
