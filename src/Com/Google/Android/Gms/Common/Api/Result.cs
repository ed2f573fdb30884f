namespace Com.Google.Android.Gms.Common.Api
{
  ///<summary>
  /// <para>Provides access to the result of an operation.</para>
  ///</summary>
  // com.google.android.gms.common.api.Result
  public interface Result
  {

    ///<summary>
    /// <para>Returns a status object that describes high level error information. If an operation fails, the results of methods that retrieve additional information about the failure are undefined. </para>
    ///</summary>
    Status getStatus();
  }
}
