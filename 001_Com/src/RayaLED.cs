/*
 * A decoration that switches on once when a PlayerEntity enters its trigger. Setting isOn swaps
 * the lights and deco materials and toggles every glow; the optional extra effects are activated
 * when on but never deactivated by this setter.
 */
using UnityEngine;

public class RayaLED : MonoBehaviour
{
    public Renderer lights;
    public Material lightsMaterial_On;
    public Material lightsMaterial_off;

    public Renderer deco;
    public Material decoMaterial_On;
    public Material decoMaterial_off;

    public GameObject[] glows;

    public GameObject lightOnEffects;

    private bool _isOn;

    public bool isOn
    {
        get
        {
            return _isOn;
        }
        set
        {
            _isOn = value;
            lights.material = _isOn ? lightsMaterial_On : lightsMaterial_off;
            deco.material = _isOn ? decoMaterial_On : decoMaterial_off;

            for (int i = 0; i < glows.Length; i++)
            {
                glows[i].SetActive(_isOn);
            }

            if (_isOn && lightOnEffects != null)
            {
                lightOnEffects.SetActive(true);
            }
        }
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        // Lights already on ignore further triggers, so the switch happens only once.
        if (isOn)
        {
            return;
        }

        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        if (player != null)
        {
            isOn = true;
        }
    }
}
