/*
 * Groups analytics options: log levels ordered from None to All, the outcomes of recording an
 * event, and a user gender choice whose default is None.
 */
namespace Analytics
{
    public enum LogLevel
    {
        None,
        CriticalOnly,
        Debug,
        All
    }

    public enum EventRecordStatus
    {
        Failed,
        Recorded,
        UniqueCountExceeded,
        ParamsCountExceeded,
        LogCountExceeded,
        LoggingDelayed
    }

    public enum UserGender
    {
        None,
        Male,
        Female
    }
}
