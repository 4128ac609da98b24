namespace CylaTia.Provision.Custom.My {
    using System.Configuration;

    internal sealed class MySettings : ApplicationSettingsBase {
        internal static MySettings Default { get; } = (MySettings)Synchronized(new MySettings());
    }
}
