// Stand-in for the provisioning host's ProvisionBase and ProvisionParameterManager: the host can't be had.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CylaTia.Provision
{
    public abstract class ProvisionBase
    {
        /// <summary>Set by the host; the base step writes config.xml here.</summary>
        public DirectoryInfo OutputDirectory { get; set; }

        /// <summary>The host subscribes to hear of property errors (message, property).</summary>
        public event Action<string, string> PropertyError;

        public abstract string Code { get; }
        public abstract string DisplayName { get; }
        public abstract bool IsInstalled();
        public abstract bool IsProvisionable();
        public abstract long LoadConfiguration();
        public abstract long Remove(ProvisionParameterManager Options, string Scope = null);

        /// <summary>The host's base step: writes the parameters and the scope to config.xml.</summary>
        public virtual long Provision(ProvisionParameterManager Options, string Scope = null)
        {
            new XElement("Parameters", new XAttribute("Scope", Scope ?? ""),
                Options.Items.Select(p => new XElement("Parameter", new XAttribute("Name", p.Key),
                    p.Value.Select(i => new XElement("Item", i)))))
                .Save(Path.Combine(OutputDirectory.FullName, "config.xml"));
            return 1;
        }

        protected void RaisePropertyError(string Message, string Property)
        {
            PropertyError?.Invoke(Message, Property);
        }
    }

    public class ProvisionParameterManager
    {
        /// <summary>Named lists of items, filled by the host.</summary>
        public readonly Dictionary<string, string[]> Items = new Dictionary<string, string[]>();

        /// <summary>The items of Name, or null when it is missing.</summary>
        public string[] GetItemsArrayByName(string Name)
        {
            string[] items;
            Items.TryGetValue(Name, out items);
            return items;
        }
    }
}
