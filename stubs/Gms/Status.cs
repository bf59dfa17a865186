// Stand-in for the Google Play services' Com.Google.Android.Gms.Common.Api.Status: only the type that
// the game's own Result interface returns; nothing makes one.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
}
