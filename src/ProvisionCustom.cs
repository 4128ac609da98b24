/*
 * Runs external executables when a provision is created or removed, passing each one the quoted
 * path of config.xml in the output directory. Provision and Remove both call LoadConfiguration
 * first, which reads the script directory and the two executable names from a registry key built
 * from Code, with defaults when values are missing. Provision starts the create process and then
 * calls the base Provision. Remove checks the Domains parameter, calls the base Provision, and
 * then starts the remove process. Both return 1 on success and 0 if anything throws, and neither
 * waits for the started process to exit.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;


using CylaTia.Provision;
using CylaTia.Administration;

namespace CylaTia.Provision.Custom
{
    public class ProvisionCustom: ProvisionBase
    {
        string appDir;
        string _OnRemove;
        string _OnCreate;

        /// <summary>
        /// Code is also the registry subkey name used by IsProvisionable and LoadConfiguration.
        /// </summary>
        public  override string Code
        {
            get 
            {
                return "Custom";
            }
        }

        public override string DisplayName
        {
            get 
            {
                return "Custom Actions (Perform Custom Actions)";
            }
        }


        public ProvisionCustom()
        {
           

        }


        [DisplayName("OnCreate")]
        [Description("Process shelled on creation. Process is passed the path to the associated config.xml (which contains the parameters)")]
        [Category("Actions")]
        [Browsable (true)]
        public string OnCreation
        {
            get 
            {
                return _OnCreate;
            }
        }

        [DisplayName("OnRemove")]
        [Description("Process shelled on removal. Process is passed the path to the associated config.xml (which contains the parameters)")]
        [Category("Actions")]
        [Browsable (true)]
        public string OnRemove
        {
            get 
            {
                return _OnRemove;
            }
        }


        /// <summary>
        /// Reports installed unconditionally, with no check of the executables or the registry.
        /// </summary>
        public override bool IsInstalled()
        {
            return true;
        }

        public override long Provision(ProvisionParameterManager Options, string Scope = null)
        {

            long rc = 1;

            try
            {
                // appDir and _OnCreate are only set here, so this must run before the file name is
                // built.
                LoadConfiguration();

                Process process = new Process();

                // With the defaults this is the application directory followed by "\OnCreate.exe".
                process.StartInfo.FileName = appDir + "\\" + _OnCreate;
                string configPath = Path.Combine(OutputDirectory.FullName, "config.xml");

                // Quoting keeps a config path containing spaces as a single argument.
                process.StartInfo.Arguments = "\"" + configPath + "\"";

                process.Start();
                process.Dispose();

                base.Provision(Options, Scope);

            }

            catch (Exception)
            {
                // Any failure maps to 0, including a missing executable when Start is called.
                rc = 0;
            }

            return rc;
        }

        public override long Remove(ProvisionParameterManager Options, string Scope = null)
        {
            long rc = 1;

            try
            {
                LoadConfiguration();

                string[] Domains = Options.GetItemsArrayByName("Domains");

                if (Domains == null)
                {
                    RaisePropertyError("Invalid Parameters", "");

                }


                // The order here is the reverse of Provision: the base call runs before the remove
                // process starts.
                base.Provision(Options, Scope);

                Process process = new Process();

                process.StartInfo.FileName =  appDir + "\\"+ _OnRemove;

                string configPath = Path.Combine(OutputDirectory.FullName, "config.xml");
                process.StartInfo.Arguments = "\"" + configPath + "\"";

                process.Start();
                process.Dispose();

            }

            catch (Exception)
            {
                rc = 0;
            }

            return rc;
        }


        public override bool IsProvisionable()
        {
            // The module is provisionable only when the Enabled value is 1; when the value is
            // absent, the default of 0 makes it disabled.
            return RegistryAccess.GetRegistryLong(@"SOFTWARE\CylaTia\CylaTia\Provision\" + Code, @"Enabled", 0, "") == 1;
        }



        public override long LoadConfiguration()
        {
            // Each value falls back to its default when the registry entry is absent: the
            // application directory, "OnRemove.exe" and "OnCreate.exe".
            appDir = RegistryAccess.GetRegistryString(@"SOFTWARE\CylaTia\CylaTia\Provision\" + Code, @"Script Directory", modLibrary.GetApplicationDirectory(), "");
            _OnRemove = RegistryAccess.GetRegistryString(@"SOFTWARE\CylaTia\CylaTia\Provision\" + Code, @"OnRemove", "OnRemove.exe", "");
            _OnCreate = RegistryAccess.GetRegistryString(@"SOFTWARE\CylaTia\CylaTia\Provision\" + Code, @"OnCreate", "OnCreate.exe", "");

            return 1;

        }

    }
}
