// Stands in for the Unity engine: Button, a Selectable whose onClick listeners run when it is pressed.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent onClickValue = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return onClickValue; }
            set { onClickValue = value; }
        }

        // Stand-in only: the host's press, as a click on the button would do it.
        public void Press()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            onClickValue.Invoke();
        }
    }
}
