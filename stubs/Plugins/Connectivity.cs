// Stand-in for Xam.Plugin.Connectivity (not served): ConnectivityChanged follows this machine's network.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        /// <summary>
        /// Unlike the plugin's Current, this one has no IsConnected to poll, only the event.
        /// </summary>
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        CrossConnectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
