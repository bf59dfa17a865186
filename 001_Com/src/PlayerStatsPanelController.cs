/*
 * Binds to one player entity. Initialize sets the HP range, the HP value and the icon once, and
 * Update then mirrors HP and the energy ratio every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsPanelController : MonoBehaviour {
	public PlayerEntity playerEntity;
	public Button button;
	public Image iconPlayer;
	public ValueMeter hpMeter;
	public EnergySlider sliderEnergy;
	
	public void Initialize(PlayerEntity playerEntity) {
		this.playerEntity = playerEntity;
		hpMeter.maxValue = playerEntity.hpMax;
		hpMeter.value = playerEntity.hp;
		iconPlayer.sprite = PlayerInfoManager.LoadPlayerIcon(this.playerEntity.characterId);
	}
	
	private void Update() {
		// A panel that has not been initialized stays idle.
		if(this.playerEntity == null) {
			return;
		}
		
		hpMeter.value = playerEntity.hp;
		
		var energyRatio = playerEntity.energy / playerEntity.energyMax;
		sliderEnergy.SetValue(energyRatio);
	}
}
