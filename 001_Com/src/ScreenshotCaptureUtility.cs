/*
 * Saves PNG screenshots into a Screenshots folder in the parent of Application.dataPath, creating
 * that folder if it is absent.
 */
using UnityEngine;
using System.IO;
using System.Linq.Expressions;

public class ScreenshotCaptureUtility : MonoBehaviour {
  public string directoryPath {
    get {
      return string.Format ("{0}/{1}", Directory.GetParent (Application.dataPath).FullName, "Screenshots");
    }
  }

  public void CaptureScreenshot() {
    if (!Directory.Exists(directoryPath)) {
      Directory.CreateDirectory(directoryPath);
    }

    // TickCount counts milliseconds since system start, so captures taken in different
    // milliseconds get different file names.
    string fileName = "Screen_" + System.Environment.TickCount + ".png";
    string pathName = string.Format ("{0}/{1}", directoryPath, fileName);

    Application.CaptureScreenshot (pathName);
  }
}
