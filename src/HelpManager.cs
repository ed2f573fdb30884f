using System;
using UnityEngine;

public enum CONVERSATION_TYPE
{
    DIALOG,
    INTERACTIVE_ACTION,
    NON_INTERACTIVE_ACTION
}

public enum ACTION_TO_DO
{
    TAP_ON_OBJECT,
    WAIT_FOR_CLICK,
    DRAG_OBJECT,
    RELOCATE_OBJECTS,
    TIME_DELAY,
    DRAG_OBJECT_ON_LIST,
    RESET_ALL_FACTORIES,
    TAP_ON_API_OBJECT,
    BUY_OBJECT
}

public enum HELP_EMOTIONS
{
    NORMAL,
    SMILING,
    ALPHENDIN,
    PERFORMER
}

[Serializable]
public class Help
{
    public CONVERSATION_TYPE type;
    public HELP_EMOTIONS emotionType;
    public string messege;
    public ACTION_TO_DO action;
    public string actionObjectTag;
    public string srcActionTagForDrag;
    public FACTORY_TYPE factoryToBuild;
    public float delay;

}
