/*
 * Describes one per-window rule read from the application configuration: a required window class
 * name, an ignore flag, and two strings for the full-screen enter and exit sequences. The property
 * descriptors are built once in the static constructor and exposed through Properties, and each
 * read-only getter reads its value back through the base indexer.
 */
using System.Configuration;

namespace Intel.WiDi.WindowManager.Configuration
{
    class WindowElement : ConfigurationElement {
        private static readonly ConfigurationProperty ClassNameProperty;
        private static readonly ConfigurationProperty IgnoreProperty;
        private static readonly ConfigurationProperty FullScreenEnterSequenceProperty;
        private static readonly ConfigurationProperty FullScreenExitSequenceProperty;
        private static readonly ConfigurationPropertyCollection ConfigProperties;

        /// <summary>
        /// Runs once for the type, and every instance shares the result. Because className is
        /// marked IsRequired, a rule that omits it is a configuration error when the section loads.
        /// Omitted ignore and sequence attributes fall back to false and to an empty string.
        /// </summary>
        static WindowElement()
        {
            ClassNameProperty = new ConfigurationProperty("className", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            IgnoreProperty = new ConfigurationProperty("ignore", typeof(bool), false, ConfigurationPropertyOptions.None);
            FullScreenEnterSequenceProperty = new ConfigurationProperty("fullScreenEnterSequence", typeof(string), string.Empty, ConfigurationPropertyOptions.None);
            FullScreenExitSequenceProperty = new ConfigurationProperty("fullScreenExitSequence", typeof(string), string.Empty, ConfigurationPropertyOptions.None);

            ConfigProperties = new ConfigurationPropertyCollection
            {
                ClassNameProperty,
                IgnoreProperty,
                FullScreenEnterSequenceProperty,
                FullScreenExitSequenceProperty
            };
        }
        public string ClassName {
            get { return (string)base[ClassNameProperty]; }
        }

        public bool Ignore {
            get { return (bool)base[IgnoreProperty]; }
        }

        public string FullScreenEnterSequence {
            get { return (string)base[FullScreenEnterSequenceProperty]; }
        }

        public string FullScreenExitSequence {
            get { return (string)base[FullScreenExitSequenceProperty]; }
        }

        /// <summary>
        /// The base class parses attributes against this shared collection, so a new attribute
        /// needs a descriptor added here as well as a getter.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties {
            get { return ConfigProperties; }
        }
    }
}
