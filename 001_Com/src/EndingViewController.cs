/*
 * Ending view holding canvas groups for a thanks panel and a splash image.
 */
using UnityEngine;

public class EndingViewController : UIViewController
{
	public CanvasGroup thanksPanel;
	public CanvasGroup splashImagePanel;
}
