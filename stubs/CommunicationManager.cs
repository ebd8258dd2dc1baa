/*
 * STAND-IN, not the real SDK. The wireless display application services SDK and the WiDi adapter
 * it drives cannot be had on these machines, so this small library takes their place with only
 * the members that the window manager calls. What the missing hardware would report comes from
 * settings (appSettings, or the collection handed to the constructor):
 *   WiDi.Supported           true when WiDi is installed and supported (default false)
 *   WiDi.AdapterAnswers      true when an adapter answers a connect (default false)
 *   WiDi.Version             the WiDi version, such as 2.1 (default 2.1)
 *   WiDi.ResponseMilliseconds how long the adapter takes to answer a connect or scan (default 1500)
 * A setting that cannot be read makes Initialize return ERROR_INVALID_PARAMETER.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Intel.LandGrab.UXAppServices
{
    public class CommunicationManager
    {
        private const uint ErrorInvalidParameter = 87;
        private readonly NameValueCollection _settings;

        public CommunicationManager() : this(ConfigurationManager.AppSettings)
        {
        }

        public CommunicationManager(NameValueCollection settings)
        {
            _settings = settings;
        }

        public WiDiConnection WiDiConnection { get; private set; }

        /// <summary>
        /// Creates the WiDi connection from the settings and returns 0, or a Win32 error code when a
        /// setting cannot be read; the connection then reports WiDi as unsupported.
        /// </summary>
        public uint Initialize()
        {
            if (bool.TryParse(Setting("WiDi.Supported", "false"), out bool supported)
                && bool.TryParse(Setting("WiDi.AdapterAnswers", "false"), out bool adapterAnswers)
                && Version.TryParse(Setting("WiDi.Version", "2.1"), out Version version)
                && int.TryParse(Setting("WiDi.ResponseMilliseconds", "1500"), out int responseMilliseconds))
            {
                WiDiConnection = new WiDiConnection(supported, adapterAnswers, version, responseMilliseconds);
                return 0;
            }

            WiDiConnection = new WiDiConnection(false, false, new Version(0, 0), 0);
            return ErrorInvalidParameter;
        }

        private string Setting(string name, string defaultValue)
        {
            return _settings[name] ?? defaultValue;
        }
    }
}
