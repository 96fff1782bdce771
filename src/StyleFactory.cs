/*
 * Builds debug IMGUI styles on first request and caches each one in a static field, so later calls
 * return the same GUIStyle instance. Each getter sets centred alignment and the UI font, then adds
 * its own size, colour and, for the blue, green and overlay styles, a one-pixel texture that is
 * stretched as a solid background.
 */
using UnityEngine;
using Common.Util;

public class StyleFactory
{
    /// <summary>
    /// The field names differ from the getters: _debugBox backs GetBoldTextStyle, _debugBoxRed
    /// backs GetOverlayStyle, _debugButton backs GetGreenStyle, _debugHeading backs GetTitleStyle,
    /// and _debugButtonAD backs GetBlueStyle.
    /// </summary>
    private static GUIStyle _debugBox, _debugHeading, _debugButton, _debugBoxRed;
    private static GUIStyle _debugButtonAD;

    public static GUIStyle GetBlueStyle()
    {
        if (_debugButtonAD == null)
        {
            _debugButtonAD = new GUIStyle();
            _debugButtonAD.alignment = TextAnchor.MiddleCenter;
            // A 1x1 texture stretched over the element gives a flat fill; Apply is needed so the
            // SetPixel change reaches the GPU copy used for drawing.
            Texture2D back = new Texture2D(1, 1);
            back.SetPixel(0, 0, new Color(0.2f, 0.2f, 1.0f, 0.8f));
            back.Apply();
            _debugButtonAD.normal.background = back;
            _debugButtonAD.font = ResourceUtil.Load<Font>(ResourcePath.UI_FONT, false);
            _debugButtonAD.fontSize = 16;
            _debugButtonAD.normal.textColor = Color.gray;
        }
        return _debugButtonAD;
    }

    /// <summary>
    /// Returns style for box
    /// </summary>
    /// <returns>style</returns>
    public static GUIStyle GetOverlayStyle()
    {
        if (_debugBoxRed == null)
        {
            _debugBoxRed = new GUIStyle();
            _debugBoxRed.alignment = TextAnchor.MiddleCenter;
            Texture2D back = new Texture2D(1, 1);
            // Black at 40% alpha darkens whatever lies behind the overlay box.
            back.SetPixel(0, 0, new Color(0.0f, 0.0f, 0.0f, 0.4f));
            back.Apply();
            _debugBoxRed.normal.background = back;
            _debugBoxRed.font = ResourceUtil.Load<Font>(ResourcePath.UI_FONT, false);
            _debugBoxRed.fontSize = 20;
            _debugBoxRed.fontStyle = FontStyle.Bold;
            _debugBoxRed.normal.textColor = Color.white;
        }
        return _debugBoxRed;
    }

    /// <summary>
    /// Returns style for box
    /// </summary>
    /// <returns>style</returns>
    public static GUIStyle GetBoldTextStyle()
    {
        if (_debugBox == null)
        {
            // Has no background, so only bold white 20-point text is drawn.
            _debugBox = new GUIStyle();
            _debugBox.alignment = TextAnchor.MiddleCenter;
            _debugBox.font = ResourceUtil.Load<Font>(ResourcePath.UI_FONT, false);
            _debugBox.fontSize = 20;
            _debugBox.fontStyle = FontStyle.Bold;
            _debugBox.normal.textColor = Color.white;
        }
        return _debugBox;
    }

    /// <summary>
    /// Returns style for button
    /// </summary>
    /// <returns>style</returns>
    public static GUIStyle GetGreenStyle()
    {
        if (_debugButton == null)
        {
            _debugButton = new GUIStyle();
            _debugButton.alignment = TextAnchor.MiddleCenter;
            Texture2D back = new Texture2D(1, 1);
            back.SetPixel(0, 0, new Color(0.2f, 1.0f, 0.2f, 0.8f));
            back.Apply();
            _debugButton.normal.background = back;
            _debugButton.font = ResourceUtil.Load<Font>(ResourcePath.UI_FONT, false);
            _debugButton.fontSize = 16;
            _debugButton.normal.textColor = Color.gray;
        }
        return _debugButton;
    }

    /// <summary>
    /// Returns style for heading
    /// </summary>
    /// <returns>style</returns>
    public static GUIStyle GetTitleStyle()
    {
        if (_debugHeading == null)
        {
            _debugHeading = new GUIStyle();
            _debugHeading.alignment = TextAnchor.MiddleCenter;
            _debugHeading.font = ResourceUtil.Load<Font>(ResourcePath.UI_FONT, false);
            // Uses a 60-point font for large headings.
            _debugHeading.fontSize = 60;
            _debugHeading.normal.textColor = Color.white;
        }
        return _debugHeading;
    }
}
