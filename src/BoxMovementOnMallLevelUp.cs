using UnityEngine;

/// <summary>
/// The gift box that appears by the market when it can be renovated; its animator's State is 0
/// while it waits to be tapped.
/// </summary>
public class BoxMovementOnMallLevelUp : MonoBehaviour
{
    public const int GIFTBOX_STATE_IDEL = 0;
}
