// Stand-in for MRTK's Interactable and its receivers. The host's input (SetFocus, SetPress,
// SetPhysicalTouch, TriggerOnClick) raises the matching receivers' events.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.UI
{
    public class Interactable : MonoBehaviour
    {
        public UnityEvent OnClick = new UnityEvent();
        public List<InteractableEvent> InteractableEvents = new List<InteractableEvent>();

        public bool HasFocus { get; private set; }

        public void SetFocus(bool focus)
        {
            HasFocus = focus;
            foreach (InteractableEvent e in InteractableEvents)
                e.Receiver.FocusChanged(focus);
        }

        public void SetPress(bool press)
        {
            foreach (InteractableEvent e in InteractableEvents)
                e.Receiver.PressChanged(press);
        }

        public void SetPhysicalTouch(bool touch)
        {
            foreach (InteractableEvent e in InteractableEvents)
                e.Receiver.TouchChanged(touch);
        }

        public void TriggerOnClick()
        {
            OnClick.Invoke();
        }
    }

    public class InteractableEvent
    {
        public ReceiverBase Receiver;
    }

    public abstract class ReceiverBase
    {
        internal virtual void FocusChanged(bool focus)
        {
        }

        internal virtual void PressChanged(bool press)
        {
        }

        internal virtual void TouchChanged(bool touch)
        {
        }
    }

    public class InteractableOnFocusReceiver : ReceiverBase
    {
        public UnityEvent OnFocusOn = new UnityEvent();
        public UnityEvent OnFocusOff = new UnityEvent();

        internal override void FocusChanged(bool focus)
        {
            (focus ? OnFocusOn : OnFocusOff).Invoke();
        }
    }

    public class InteractableOnPressReceiver : ReceiverBase
    {
        public UnityEvent OnPress = new UnityEvent();
        public UnityEvent OnRelease = new UnityEvent();

        internal override void PressChanged(bool press)
        {
            (press ? OnPress : OnRelease).Invoke();
        }
    }

    public class InteractableOnTouchReceiver : ReceiverBase
    {
        public UnityEvent OnTouchStart = new UnityEvent();

        internal override void TouchChanged(bool touch)
        {
            // Only the start of a touch raises an event here; MRTK's touch receiver also has end
            // and hold events.
            if (touch)
                OnTouchStart.Invoke();
        }
    }
}
