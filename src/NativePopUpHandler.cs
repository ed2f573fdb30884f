/*
 * Opens a native alert dialog through MobileNativePopups that asks whether to exit. The first
 * button's callback quits the application and the second only logs.
 */
using UnityEngine;
using TheNextFlow.UnityPlugins;

public class NativePopUpHandler : MonoBehaviour
{
    private static System.Action CaseA;
    private static System.Action CaseB;


    public static void openExitDialogue()
    {
        MobileNativePopups.OpenAlertDialog(SupermallConstants.Exit_Supermall_City,
            SupermallConstants.Would_you_like_to_exit_Supermall_City, SupermallConstants.Yes_Exit, SupermallConstants.Cancel_Exit,
        () =>
        {
            // Application.Quit has no effect in the Unity Editor.
            Application.Quit();
        },
          () =>
          {
              Debug.Log("Cancel was pressed");
          });
    }
}
