/*
 * Holds only a lazy singleton accessor for a rewarded-ad panel. The first call looks for one in
 * the scene, loads UI/RewardedAdPanel from Resources if none is found, and caches the result for
 * later calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RewardedAdPanelController : UIViewController
{
    private const string RewardedAdPanelPrefabInResources = "UI/RewardedAdPanel";
    protected static RewardedAdPanelController _instance;
    public static RewardedAdPanelController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (RewardedAdPanelController)FindObjectOfType(typeof(RewardedAdPanelController));
                if (_instance == null)
                {
                    GameObject prefab = Resources.Load<GameObject>(RewardedAdPanelPrefabInResources);
                    GameObject instance = Instantiate(prefab);
                    // If the prefab lacks this component, GetComponent returns null and the next
                    // access searches again.
                    _instance = instance.GetComponent<RewardedAdPanelController>();
                }
            }
            return _instance;
        }
    }
}
