// Stand-in for OneSignalSDK.Xamarin (not served): the push service can't be had, so each call
// only says on stdout what it was asked.
using System;

namespace OneSignalSDK.Xamarin
{
    public class OneSignal
    {
        public static OneSignal Default { get; } = new OneSignal();

        public void Initialize(string appId) => Console.WriteLine("OneSignal: initialised with app id " + appId);

        public void PromptForPushNotificationsWithUserResponse() => Console.WriteLine("OneSignal: asked for push permission");

        public void SetExternalUserId(string externalId) => Console.WriteLine("OneSignal: external user id " + externalId);
    }
}
