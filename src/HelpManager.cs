/*
 * Serializable data record holding a message, emotion, action, target tags, factory type and
 * delay, with no behavior.
 */
using System;
using UnityEngine;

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
