// Plays the provisioning host's part: Example.exe create|remove <output directory> [domain,domain,...]
using System;
using System.IO;
using CylaTia.Provision;
using CylaTia.Provision.Custom;

static class Program
{
    static int Main(string[] args)
    {
        // Since && binds tighter than ||, this rejects fewer than two arguments or a first
        // argument that is neither create nor remove; exit code 2 marks a usage error, 1 a
        // disabled plug-in, 0 a finished call.
        if (args.Length < 2 || args[0] != "create" && args[0] != "remove")
        {
            Console.WriteLine("Usage: Example.exe create|remove <output directory> [domain,domain,...]");
            return 2;
        }
        // CreateDirectory makes the output directory if it is missing and returns it, so
        // config.xml has somewhere to go.
        var plugin = new ProvisionCustom { OutputDirectory = Directory.CreateDirectory(args[1]) };
        plugin.PropertyError += (message, property) => Console.WriteLine("Property error: " + message + " " + property);
        plugin.LoadConfiguration();
        bool enabled = plugin.IsProvisionable();
        Console.WriteLine("Code: " + plugin.Code + "\nDisplayName: " + plugin.DisplayName + "\nIsInstalled: " + plugin.IsInstalled()
            + "\nIsProvisionable: " + enabled + "\nOnCreate: " + plugin.OnCreation + "\nOnRemove: " + plugin.OnRemove);
        if (!enabled)
        {
            Console.WriteLine("The plug-in is not enabled.");
            return 1;
        }
        var options = new ProvisionParameterManager();
        // For example "a.example,b.example" becomes the two items of Domains; without a third
        // argument Items stays empty.
        if (args.Length > 2)
            options.Items["Domains"] = args[2].Split(',');
        Console.WriteLine("Returned: " + (args[0] == "create" ? plugin.Provision(options) : plugin.Remove(options)));
        return 0;
    }
}
