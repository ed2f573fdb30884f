/*
 * Story steps numbered 0 to 3: two dialogues, avatar choice, then language choice.
 */
using UnityEngine;

public enum STORY_STATE
{
    FIRST_DIALOGUE,
    SECOND_DIALOGUE,
    SELECT_AVTAR,
    SelectLanguage,
    WELCOME_MALL
    
}
