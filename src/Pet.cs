/// <summary>
/// Pet kinds, pet activity states, and three growth stages.
/// </summary>
public enum Pet 
{
    DOG,
    CAT,
    MEPKIN
}
public enum PetState
{
    IDLE,
    HUNGRY,
    PLAYING,
    WALKING,
    RUNNING
}
public enum PetStage
{
    Stage_1,
    Stage_2,
    Stage_3

}
