/*
 * STAND-IN, not the real SDK: the connection to a WiDi adapter, answering as the settings read by
 * CommunicationManager say. Nothing here drops a connection, so Disconnected and DisconnectFailed,
 * which a real adapter raises, stay silent. Connect and scan answer after the response time through events, raised
 * on the synchronization context of the thread that created the connection (the UI thread in the
 * program) or, where there is none, on a pool thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Intel.LandGrab.UXAppServices
{
    public class WiDiConnection
    {
        private readonly bool _adapterAnswers;
        private readonly int _responseMilliseconds;
        private readonly SynchronizationContext _context;
        private volatile bool _connected;

        internal WiDiConnection(bool isWiDiSupported, bool adapterAnswers, Version version, int responseMilliseconds)
        {
            IsWiDiSupported = isWiDiSupported;
            Version = version;
            _adapterAnswers = adapterAnswers;
            _responseMilliseconds = responseMilliseconds;
            _context = SynchronizationContext.Current;
        }

        public event EventHandler Connected;
        public event EventHandler ConnectFailed;
        public event EventHandler Disconnected;
        public event EventHandler DisconnectFailed;
        public event EventHandler InitializeFailed;
        public event EventHandler ScanComplete;
        public event EventHandler ScanFailed;

        public bool IsWiDiSupported { get; private set; }

        public Version Version { get; private set; }

        public bool IsConnected()
        {
            return _connected;
        }

        /// <summary>
        /// Connects to the default adapter: Connected when one answers, ConnectFailed when none
        /// does, InitializeFailed when WiDi is not supported.
        /// </summary>
        public void ConnectToDefault()
        {
            Answer(() =>
            {
                if (!IsWiDiSupported)
                {
                    return InitializeFailed;
                }
                _connected = _adapterAnswers;
                return _connected ? Connected : ConnectFailed;
            });
        }

        /// <summary>
        /// Scans for adapters: ScanComplete when WiDi is supported, ScanFailed when it is not.
        /// </summary>
        public void StartScan()
        {
            Answer(() => IsWiDiSupported ? ScanComplete : ScanFailed);
        }

        private void Answer(Func<EventHandler> outcome)
        {
            Task.Delay(_responseMilliseconds).ContinueWith(task =>
            {
                SendOrPostCallback raise = state =>
                {
                    EventHandler handler = outcome();
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                };
                if (_context != null)
                {
                    _context.Post(raise, null);
                }
                else
                {
                    raise(null);
                }
            });
        }
    }
}
