// Stands in for the Unity engine: UnityException, the exception the engine throws for a misused call.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
