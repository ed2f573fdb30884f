using UnityEngine;

/// <summary>
/// A place in a queue; taken while a customer stands on it.
/// </summary>
public class CustomerWaitingQueue : MonoBehaviour
{
    public bool available = true;
}
