namespace Com.Google.Android.Gms.Common.Api {
/// <summary>
/// <para>Represents the result of an operation. To get an instance of Result, a pending operation must be completed, or an operation failure must occur. </para>
/// </summary>
/// <java-name>
/// com/google/android/gms/common/api/Result
/// </java-name>
public interface Result {
/// <summary>
/// <para>Returns the <c> Status </c> of this result.</para>
/// </summary>
/// <returns>
/// <para>Returns the <c> Status </c> of this result. </para>
/// </returns>
/// <java-name>
/// getStatus
/// </java-name>
Com.Google.Android.Gms.Common.Api.Status getStatus();

}
}
