/*
 * Once in Awake, sets the orthographic camera's size, and in Fixed mode its viewport, from a
 * target resolution in pixels and pixelsToUnits.
 */
using UnityEngine;

public class CameraFitter : MonoBehaviour {

    public enum StretchMode {
        Fixed,
        Stretch,
        FitWidth,
        FitHeight
    }

    public int targetWidth;
    public int targetHeight;
    public int pixelsToUnits;

    public StretchMode stretchMode;

    private float size = 1;

    void Awake() {
        float ratio = 1;

        switch (stretchMode) {
        case StretchMode.Fixed:
            // Fixed scales the viewport height by targetHeight over the screen height, its width by
            // targetWidth over the screen width, and centres a target-sized area.
            ratio = (float)targetHeight / (float)Screen.height;

            GetComponent<Camera>().rect = new Rect(
                (float)(Screen.width - targetWidth) / (float)(2 * Screen.width),
                (float)(Screen.height - targetHeight) / (float)(2 * Screen.height),
                (float)targetWidth / (float)Screen.width,
                ratio);

            // Half the target height in world units: 960 px at 100 pixels per unit gives 4.8.
            size = (float)targetHeight / (float)(2 * pixelsToUnits);
            break;
            
        case StretchMode.Stretch:
        case StretchMode.FitWidth:
            // Keeps the target width visible. A 640×960 target on a 1080×1920 screen gives a ratio
            // of about 1.185 and a size of about 5.69.
            ratio = (float)(targetWidth * Screen.height) / (float)(targetHeight * Screen.width);
            size = ratio * targetHeight / (2 * pixelsToUnits);
            break;

        case StretchMode.FitHeight:
            // Keeps the target height; the visible width then varies with the screen aspect.
            size = (float)targetHeight / (float)(2 * pixelsToUnits);
            break;
        }

        GetComponent<Camera>().orthographicSize = size;
    }
}
