namespace CylaTia.Provision.Custom.My {
    using System.ComponentModel.Design;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.ApplicationServices;
    using Microsoft.VisualBasic.CompilerServices;
    using System.Diagnostics;

    
    [HideModuleName()]
    [DebuggerNonUserCode()]
    [StandardModule()]
    internal sealed class MySettingsProperty {
        
        [HelpKeyword("My.Settings")]
        internal static MySettings Settings {
            get {
                return MySettings.Default;
            }
        }
    }
}
