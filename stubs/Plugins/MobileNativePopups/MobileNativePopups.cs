// Stands in for the MobileNativePopups plugin: the dialog is not shown, it is logged and answered as its first button.
using System;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public class MobileNativePopups
    {
        public static void OpenAlertDialog(string title, string message, string firstButton, string secondButton,
            Action firstButtonAction, Action secondButtonAction)
        {
            Debug.Log("Dialog: " + title + ": " + message + " [" + firstButton + "] [" + secondButton + "] -> " + firstButton);
            if (firstButtonAction != null)
            {
                firstButtonAction();
            }
        }
    }
}
