using System.Xml.Serialization;
using UnityEngine.Purchasing;

/// <summary>
/// An in-app product as listed in the IAP product data; product is the store's product, null while
/// the store does not offer it.
/// </summary>
[System.Serializable]
public class IAPProductInfo
{
	public string productId;
	public IAPProductCategory category;
	public string name;
	// {0} is the name and {1} the price.
	public string customPurchasePromptMessageFormat = "Buy {0} for {1}?";

	[XmlIgnore]
	public Product product;
}
