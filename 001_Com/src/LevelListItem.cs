/*
 * A button for one level. Initialize sets the number, unlocks the level when it is level 1 or the
 * previous level has a record, and fills the stars from its own record. Locking disables clicks,
 * shows the lock and hides the number and stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelListItem : Button {
	public Text textLevel;
	public GameObject selectionIndicator;
	public GameObject lockIndicator;
	public Image[] stars;
	public Sprite starSprite_Filled;
	public Sprite starSprite_Empty;
	
	public int level {get; private set;}
	
	private bool _isSelected;
	public bool isSelected {
		get {
			return _isSelected;
		}
		set {
			_isSelected = value;
			selectionIndicator.SetActive(_isSelected);
		}
	}
	
	private bool _isLocked;
	public bool isLocked {
		get {
			return _isLocked;
		}
		set {
			_isLocked = value;
			
			interactable = !_isLocked;
			lockIndicator.SetActive(_isLocked);
			textLevel.gameObject.SetActive(!_isLocked);
			
			for(var i = 0; i < stars.Length; i++) {
				stars[i].gameObject.SetActive(!_isLocked);
			}
		}
	}
	
	public void Initialize(int level) {
		this.level = level;
		this.textLevel.text = level.ToString();
		
		var prevLevelRecord = GameDataManager.gameData.GetLevelRecord(level - 1);
		var curLevelRecord = GameDataManager.gameData.GetLevelRecord(level);
		
		// Any record for the previous level counts as completion here. For example, level 4 opens
		// once level 3 has a record.
		if(level == 1 || prevLevelRecord != null) {
			// first level or previous level has been completed
			isLocked = false;
			
			var starCount = 0;
			if(curLevelRecord != null) {
				starCount = curLevelRecord.stars;
			}
			UpdateStars(starCount);
		}
		else {
			// previous level not completed, this level is locked
			isLocked = true;
		}
	}
	
	private void UpdateStars(int starCount) {
		for(var i = 0; i < stars.Length; i++) {
			// With 2 stars and 3 images, the first two are filled and the third is empty. A count
			// above the image count fills them all.
			stars[i].sprite = (i < starCount) ? starSprite_Filled : starSprite_Empty;
		}
	}
}
