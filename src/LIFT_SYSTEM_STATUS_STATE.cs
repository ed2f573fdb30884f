/// <summary>
/// The lift's status lights: waiting at the ground or first floor, or moving.
/// </summary>
public enum LIFT_SYSTEM_STATUS_STATE
{
    WAITING_GF,
    WAITING_FF,
    MOVENING_UP,
    MOVENING_DOWN
}
