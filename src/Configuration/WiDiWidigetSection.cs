/*
 * Describes the custom configuration section named WiDiWidget and reads it from the application
 * configuration file on demand. A static constructor registers three property descriptors into one
 * shared collection. The base ConfigurationSection reads that collection through the Properties
 * override when it parses the section. The typed getters then index the parsed values with the
 * same descriptors.
 */
using System.Configuration;

namespace Intel.WiDi.WindowManager.Configuration
{
    internal class WiDiWidigetSection : ConfigurationSection
    {
        public const string DefaultConfigurationName = "WiDiWidget";

        private static readonly ConfigurationPropertyCollection ConfigProperties = new ConfigurationPropertyCollection();

        /// <summary>
        /// An empty name with IsDefaultCollection lets the window elements sit directly inside the
        /// section element, with no wrapper element around them.
        /// </summary>
        private static readonly ConfigurationProperty WindowsProperty =
            new ConfigurationProperty(string.Empty, typeof (WindowElementCollection),
                                      null, ConfigurationPropertyOptions.IsDefaultCollection | ConfigurationPropertyOptions.IsRequired);

        private static readonly ConfigurationProperty IndividualWindowSelectionModeEnabledProperty =
            new ConfigurationProperty("individualWindowSelectionModeEnabled", typeof(bool),
                                      null, ConfigurationPropertyOptions.None);

        private static readonly ConfigurationProperty DebugModeEnabledProperty =
            new ConfigurationProperty("debugModeEnabled", typeof(bool),
                                      null, ConfigurationPropertyOptions.None);

        static WiDiWidigetSection()
        {
            ConfigProperties.Add(WindowsProperty);
            ConfigProperties.Add(IndividualWindowSelectionModeEnabledProperty);
            ConfigProperties.Add(DebugModeEnabledProperty);
        }

        public static WiDiWidigetSection Configuration
        {
            // Returns null when no section of that name is declared, or when the declared section
            // is of another type, because the as cast yields null.
            get { return ConfigurationManager.GetSection(DefaultConfigurationName) as WiDiWidigetSection; }
        }

        public WindowElementCollection Windows
        {
            get { return (WindowElementCollection) this[WindowsProperty]; }
        }

        public bool IndividualWindowSelectionModeEnabled
        {
            get { return (bool) this[IndividualWindowSelectionModeEnabledProperty]; }
        }

        public bool DebugModeEnabled
        {
            get { return (bool)this[DebugModeEnabledProperty]; }
        }

        /// <summary>
        /// The base class parses and exposes the properties found in this collection, so a new
        /// descriptor must also be added in the static constructor.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return ConfigProperties; }
        }
    }
}
