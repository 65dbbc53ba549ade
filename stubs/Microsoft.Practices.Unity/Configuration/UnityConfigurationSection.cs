// Stand-in for Unity 2's Microsoft.Practices.Unity.Configuration.UnityConfigurationSection: reads <unity> (container, register, lifetime, constructor).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        XElement xml;

        protected override void DeserializeSection(XmlReader reader)
        {
            reader.MoveToContent();
            xml = (XElement)XNode.ReadFrom(reader);
        }

        public void Configure(IUnityContainer container)
        {
            var target = (UnityContainer)container;
            var chosen = Kids(xml, "container").OrderBy(c => c.Attribute("name") != null).First();
            foreach (var r in Kids(chosen, "register"))
            {
                var from = Type.GetType((string)r.Attribute("type"), true);
                var lifetime = Kids(r, "lifetime").Select(l => (LifetimeManager)Activator.CreateInstance(
                    Type.GetType((string)l.Attribute("type"), true))).FirstOrDefault();
                // Only the type, mapTo, lifetime and constructor of each register are read. A
                // <constructor> always selects the parameterless constructor, ignoring its params,
                // and types need assembly-qualified names, without Unity's aliases or namespaces.
                target.Register(from, Type.GetType((string)r.Attribute("mapTo") ?? from.AssemblyQualifiedName, true),
                    lifetime, Kids(r, "constructor").Any());
            }
        }

        static IEnumerable<XElement> Kids(XElement e, string name)
        {
            return e.Elements().Where(c => c.Name.LocalName == name);
        }
    }
}
