/*
 * Event data that reports one AdapterScanState. The Scanning, NotScanning and Disabled properties
 * are shortcuts that build a new instance on every read, so two reads are never the same object
 * and handlers should compare State instead.
 */
using System;

namespace Intel.WiDi.WindowManager.Management {
    class AdapterScanEventArgs : EventArgs {
        AdapterScanState _state;
        public AdapterScanEventArgs(AdapterScanState adapterScanState) {
            State = adapterScanState;
        }

        public static AdapterScanEventArgs Scanning {
            get {
                return new AdapterScanEventArgs(AdapterScanState.Scanning);
            }
        }

        public static AdapterScanEventArgs NotScanning {
            get {
                return new AdapterScanEventArgs(AdapterScanState.NotScanning);
            }
        }

        public static AdapterScanEventArgs Disabled {
            get {
                return new AdapterScanEventArgs(AdapterScanState.Disabled);
            }
        }

        /// <summary>
        /// The setter is private and is called only from the constructor, so an instance keeps the
        /// state it was created with.
        /// </summary>
        public AdapterScanState State {
            get => _state;
            private set => _state = value;
        }
    }
}
