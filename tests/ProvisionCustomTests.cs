/*
 * Tests ProvisionCustom against the real registry key and real child processes. Each test instance
 * gets a fresh temporary Script Directory with an output subdirectory. Dispose deletes the key and
 * that directory, so each test starts with no key. The assertions fix the expected Enabled rule,
 * default program names, return codes and the single config.xml argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CylaTia.Provision;
using CylaTia.Provision.Custom;
using Microsoft.Win32;
using Xunit;

// Sets the plug-in's registry key, and starts shell scripts from a temporary Script Directory.
public class ProvisionCustomTests : IDisposable
{
    const string Key = @"SOFTWARE\CylaTia\CylaTia\Provision\Custom";
    readonly string scripts = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    readonly ProvisionCustom plugin;

    public ProvisionCustomTests()
    {
        Directory.CreateDirectory(scripts);
        // The space in "out dir" puts a space in the config path, and the one-line logs checked
        // later show it still arrives as a single argument.
        plugin = new ProvisionCustom { OutputDirectory = Directory.CreateDirectory(Path.Combine(scripts, "out dir")) };
    }

    public void Dispose()
    {
        // Passing false keeps DeleteSubKeyTree from throwing when a test never created the key.
        Registry.LocalMachine.DeleteSubKeyTree(Key, false);
        Directory.Delete(scripts, true);
    }

    void Set(string name, object value)
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
            key.SetValue(name, value);
    }

    // Writes a program that records its arguments, one a line, and points the plug-in at it.
    string Program(string name)
    {
        string file = Path.Combine(scripts, name);
        // The shell redirection creates the log before printf writes to it, so the file can exist
        // while still empty.
        File.WriteAllText(file, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + file + ".log\"\n");
        // Waits for chmod to finish so the script is executable before the plug-in is asked to
        // start it.
        Process.Start("chmod", "+x \"" + file + "\"").WaitForExit();
        Set("Script Directory", scripts);
        return file + ".log";
    }

    static string[] Arguments(string log)
    {
        // Polls at most 100 times at 100 ms, about ten seconds, for a non-empty log written by the
        // separate script process; ReadAllLines then throws if the log never appeared.
        for (int i = 0; i < 100 && !(File.Exists(log) && new FileInfo(log).Length > 0); i++)
            Thread.Sleep(100);
        return File.ReadAllLines(log);
    }

    string Config => Path.Combine(plugin.OutputDirectory.FullName, "config.xml");

    [Fact]
    public void IsProvisionableOnlyWhenEnabledIsOne()
    {
        Assert.False(plugin.IsProvisionable());
        Set("Enabled", 2);
        Assert.False(plugin.IsProvisionable());
        Set("Enabled", 1);
        Assert.True(plugin.IsProvisionable());
    }

    [Fact]
    public void LoadConfigurationReadsTheProgramsWithTheirDefaults()
    {
        plugin.LoadConfiguration();
        Assert.Equal(new[] { "OnCreate.exe", "OnRemove.exe" }, new[] { plugin.OnCreation, plugin.OnRemove });
        Set("OnCreate", "create.sh");
        Set("OnRemove", "remove.sh");
        plugin.LoadConfiguration();
        Assert.Equal(new[] { "create.sh", "remove.sh" }, new[] { plugin.OnCreation, plugin.OnRemove });
    }

    [Fact]
    public void ProvisionStartsOnCreateWithTheConfigAndGivesZeroWithoutIt()
    {
        var options = new ProvisionParameterManager();
        options.Items["Domains"] = new[] { "a.example", "b.example" };
        Set("Script Directory", scripts);
        // Script Directory is set but holds no OnCreate.exe yet, so the test expects 0.
        Assert.Equal(0, plugin.Provision(options));

        string log = Program("OnCreate.exe");
        Assert.Equal(1, plugin.Provision(options));
        Assert.Equal(new[] { Config }, Arguments(log));
        string config = File.ReadAllText(Config);
        Assert.Contains("<Parameter Name=\"Domains\">", config);
        Assert.Contains("<Item>b.example</Item>", config);
    }

    [Fact]
    public void RemoveStartsOnRemoveAndReportsMissingDomains()
    {
        string log = Program("OnRemove.exe");
        string error = null;
        plugin.PropertyError += (message, property) => error = message;
        var options = new ProvisionParameterManager();
        options.Items["Domains"] = new[] { "a.example" };
        Assert.Equal(1, plugin.Remove(options));
        Assert.Equal(new[] { Config }, Arguments(log));
        Assert.Null(error);

        // Deleting the first log makes Arguments wait for the second run instead of reading the
        // old lines.
        File.Delete(log);
        // With no Domains item, Remove is expected to raise "Invalid Parameters" yet still return
        // 1 and start OnRemove.
        Assert.Equal(1, plugin.Remove(new ProvisionParameterManager()));
        Assert.Equal("Invalid Parameters", error);
        Assert.Equal(new[] { Config }, Arguments(log));
    }
}
