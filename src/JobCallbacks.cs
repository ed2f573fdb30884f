/*
 * A single callback that returns a bool saying whether a job has completed.
 */
using UnityEngine;
public interface JobCallbacks
{
    bool jobCompleted();
}
