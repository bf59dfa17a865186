namespace Com.Google.Android.Gms.Common.Api {
/// <summary>
/// <para>Interface for execution of actions when a PendingResult is ready. </para><para><para>ResultCallback </para></para>
/// </summary>
/// <java-name>
/// com/google/android/gms/common/api/ResultCallback
/// </java-name>
public interface ResultCallback<R>  where R : Com.Google.Android.Gms.Common.Api.Result{
/// <summary>
/// <para>Called when the <c> Result </c> is ready.</para>
/// </summary>
/// <java-name>
/// onResult
/// </java-name>
void onResult(R arg_Result_1);

}
}
