using System;

namespace Intel.WiDi.WindowManager.Management
{
    /// <summary>
    /// A state that the manager moved to, with a message for the user. A message that is not
    /// visible is shown only in debug mode; an empty message shows nothing.
    /// </summary>
    internal class TransitionMessageEventArgs : EventArgs
    {
        public TransitionMessageEventArgs(WiDiManagerState transition, string message, bool isVisible)
        {
            Transition = transition;
            Message = message;
            IsVisible = isVisible;
        }

        public WiDiManagerState Transition { get; private set; }

        public string Message { get; private set; }

        public bool IsVisible { get; private set; }
    }
}
