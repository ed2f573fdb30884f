// Stands in for the Facebook SDK for Unity sample: MenuBase, the base of its example menus. Off Unity nothing is
// drawn: Press runs one pass of the menu with the named button pressed, EnterText types into a text field.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        private string pressedButton;
        private readonly Dictionary<string, string> enteredText = new Dictionary<string, string>();

        public string Status { get; private set; }
        public string LastResponse { get; private set; }

        protected abstract void GetGui();

        public void Press(string buttonLabel)
        {
            pressedButton = buttonLabel;
            GetGui();
            pressedButton = null;
        }

        public void EnterText(string label, string text)
        {
            enteredText[label] = text;
        }

        /// <summary>
        /// Unlike GUILayout.Button, which returns true when the user clicks it, this returns true
        /// only while Press runs, and only for the label given to Press; at any other time no
        /// button reads as pressed.
        /// </summary>
        protected bool Button(string label)
        {
            return label == pressedButton;
        }

        protected void LabelAndTextField(string label, ref string text)
        {
            string entered;
            if (enteredText.TryGetValue(label, out entered))
            {
                text = entered;
            }
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                Status = "Error";
                LastResponse = "Null Response";
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                Status = "Error";
                LastResponse = "Error Response:\n" + result.Error;
            }
            else if (result.Cancelled)
            {
                Status = "Cancelled";
                LastResponse = "Cancelled Response:\n" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Status = "Success";
                LastResponse = "Success Response:\n" + result.RawResult;
            }
            else
            {
                Status = "Empty";
                LastResponse = "Empty Response";
            }
            Debug.Log(Status + ": " + LastResponse);
        }
    }
}
