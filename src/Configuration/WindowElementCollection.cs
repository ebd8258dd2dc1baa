/*
 * The window rules of the WiDiWidget section, written as <window> elements directly inside it.
 * Each rule is keyed by its className, and the indexer looks a rule up by class name, giving
 * null when no rule names that class.
 */
using System.Configuration;

namespace Intel.WiDi.WindowManager.Configuration
{
    [ConfigurationCollection(typeof(WindowElement), AddItemName = WindowElementName,
        CollectionType = ConfigurationElementCollectionType.BasicMap)]
    internal class WindowElementCollection : ConfigurationElementCollection
    {
        private const string WindowElementName = "window";

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return WindowElementName; }
        }

        public new WindowElement this[string className]
        {
            get { return (WindowElement)BaseGet(className); }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new WindowElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((WindowElement)element).ClassName;
        }
    }
}
