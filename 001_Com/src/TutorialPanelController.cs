/*
 * Shows the view with a sprite loaded from Resources at Tutorials/<name>.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanelController : UIViewController {
	private const string TutorialImageDirectoryInResources = "Tutorials";
	public Image imageTutorial;
	
	public void Show(string tutorialName) {
		imageTutorial.sprite = LoadTutorialImage(tutorialName);
		Show();
	}
	
	private Sprite LoadTutorialImage(string tutorialName) {
		var path = string.Format("{0}/{1}", TutorialImageDirectoryInResources, tutorialName);
		// Resources.Load returns null when no sprite exists at the path.
		return Resources.Load<Sprite>(path);
	}
}
