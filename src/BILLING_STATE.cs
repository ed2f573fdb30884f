/// <summary>
/// Four billing states. COMPUTER is 0, so it is the default.
/// </summary>
public enum  BILLING_STATE
{
    COMPUTER,
    AUTO_BILLING_APPEAR,
    AUTO_BILLING_HANDWAVE,
    AUTO_BILLING_TYPING
}
