/*
 * Picks a SANDBOX or PRODUCTION environment. SANDBOX is 0, so it is the default.
 */
using UnityEngine;

public enum ENV_MIVERIA
{
    SANDBOX,
    PRODUCTION
}
