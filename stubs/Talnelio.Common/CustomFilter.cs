// Stand-in for the host SDK's custom filter configuration section (customFilterPropertySection).
using System.Configuration;

namespace Talnelio.Common.EcmExporter.Config.CustomFilter
{
    /// <summary>
    /// &lt;filterProperties&gt;&lt;add id=".." name=".." type=".."&gt;&lt;choices&gt;&lt;add choice=".."/&gt;&lt;/choices&gt;&lt;/add&gt;&lt;/filterProperties&gt;
    /// </summary>
    public class CustomFilterSection : ConfigurationSection
    {
        [ConfigurationProperty("filterProperties")]
        public FilterPropertyCollection FilterProperties => (FilterPropertyCollection)this["filterProperties"];
    }

    [ConfigurationCollection(typeof(FilterPropertyElement))]
    public class FilterPropertyCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement() => new FilterPropertyElement();

        protected override object GetElementKey(ConfigurationElement element) => ((FilterPropertyElement)element).Id;
    }

    public class FilterPropertyElement : ConfigurationElement
    {
        [ConfigurationProperty("id", IsKey = true, IsRequired = true)]
        public string Id => (string)this["id"];

        [ConfigurationProperty("name")]
        public string Name => (string)this["name"];

        [ConfigurationProperty("type")]
        public string Type => (string)this["type"];

        [ConfigurationProperty("choices")]
        public ChoiceCollection Choices => (ChoiceCollection)this["choices"];
    }

    [ConfigurationCollection(typeof(ChoiceElement))]
    public class ChoiceCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement() => new ChoiceElement();

        protected override object GetElementKey(ConfigurationElement element) => ((ChoiceElement)element).choice;
    }

    public class ChoiceElement : ConfigurationElement
    {
        [ConfigurationProperty("choice", IsKey = true, IsRequired = true)]
        public string choice => (string)this["choice"];
    }
}
