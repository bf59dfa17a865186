/*
 * Debug input: holding Left Control and pressing 1, 2 or 3 adds a speed, attack or defense boost
 * effect to the selected player.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestStatusEffect : MonoBehaviour {

    void Update() {
        if(Input.GetKey(KeyCode.LeftControl)) {
            // GetKeyDown fires once per press, so holding a number key adds one effect, not one
            // per frame.
            if(Input.GetKeyDown(KeyCode.Alpha1)) {
                PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
                player.statusEffectController.Add<StatusEffect_SpeedBoost>();
            }

            if(Input.GetKeyDown(KeyCode.Alpha2)) {
                PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
                player.statusEffectController.Add<StatusEffect_AttackBoost>();
            }

            if(Input.GetKeyDown(KeyCode.Alpha3)) {
                PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
                player.statusEffectController.Add<StatusEffect_DefenseBoost>();
            }
        }
    }
}
