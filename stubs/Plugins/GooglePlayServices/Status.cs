// Stands in for Google Play services (Android bindings): com.google.android.gms.common.api.Status.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
