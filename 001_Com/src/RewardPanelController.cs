/*
 * Panel that shows a Reward's name, taken from RewardManager, before it opens. Its instance is
 * found in the scene, or loaded from the UI/RewardPanel prefab in Resources when none exists, and
 * is then cached in _instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using DG.Tweening;

public class RewardPanelController : UIViewController
{
    private const string RewardPanelPrefabInResources = "UI/RewardPanel";
    protected static RewardPanelController _instance;

    public Text textReward;

    public Transform panel;
    public float panelShakeDuration = 0.5f;
    public float panelShakeStrength = 20f;
    public int panelShakeVibrato = 20;

    public static RewardPanelController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (RewardPanelController)FindObjectOfType(typeof(RewardPanelController));
                if (_instance == null)
                {
                    GameObject prefab = Resources.Load<GameObject>(RewardPanelPrefabInResources);
                    GameObject instance = Instantiate(prefab);
                    _instance = instance.GetComponent<RewardPanelController>();
                }
            }
            return _instance;
        }
    }

    public Reward reward { get; private set; }

    /// <summary>
    /// The reward is stored and the label set before the base Show, so the text is already in place
    /// when the panel opens.
    /// </summary>
    public void Show(Reward reward)
    {
        this.reward = reward;
        textReward.text = RewardManager.GetRewardName(reward);

        Show();
    }

    /// <summary>
    /// Shakes the panel with DOTween; with the defaults the shake reaches up to 20 units, lasts 0.5
    /// s and uses a vibrato of 20.
    /// </summary>
    void ShakePanel()
    {
        panel.DOShakePosition(panelShakeDuration, panelShakeStrength, panelShakeVibrato);
    }
}
