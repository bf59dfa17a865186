/// <summary>
/// Groups the in-app products; a NoAds product removes the ads once bought.
/// </summary>
public enum IAPProductCategory
{
	NoAds
}
