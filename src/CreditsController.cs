/*
 * Scrolls a credits label upward until a fixed height is reached. Awake loads the credits text,
 * falls back to the label's own text if reading fails, and swaps a header-colour marker for an
 * NGUI colour tag. It also sizes the label by its line count, and Update moves the scroll view
 * each frame.
 */
using UnityEngine;
using Common.Util;
using System;
using Common.ObjectManager;

public class CreditsController : MonoBehaviour
{
    public UIScrollView scrollView;
    public UILabel text;
    public Color headerColor;
    private float _scrollFloor;
    public float scrollSpeed = 0.1f;
    private string _headerColor;
    private String _credits;

    private void Awake()
    {
        // Stops scrolling 200 units past the label's starting height.
        _scrollFloor = text.height + 200;

        _headerColor = ColorToHexString(headerColor);
        try
        {
            _credits = ObjectManagerHub
                .Instance
                .Static
                .ReadText("Credits.txt");
        }
        catch (Exception ex)
        {
            Common.Util.Logger.LogError("Unable to read in the credits text file: " + ex.Message, LoggerCategory.NO_CATEGORY);
            // The text already on the label is used whenever the file cannot be read.
            _credits = text.text;
        }
        
        // Every "&headerColor" marker becomes a colour tag such as [FFA000], colouring the header
        // lines.
        _credits = _credits.Replace("&headerColor", String.Format("[{0}]", _headerColor));

        text.text = _credits;
        // The label is sized at 26.56 units per line, so 100 lines make it about 2656 units tall.
        text.bottomAnchor.absolute = text.topAnchor.absolute - (int)(_credits.Split('\n').Length * 26.56f);
    }

    private void Update()
    {
        // Unscaled time keeps the credits moving even when the time scale is zero.
        if(scrollView.transform.localPosition.y < _scrollFloor)
            scrollView.MoveRelative(Vector3.up * scrollSpeed * Time.unscaledDeltaTime);
    }

    private string ColorToHexString(Color c)
    {
        return FloatColorToHex(c.r) + FloatColorToHex(c.g) + FloatColorToHex(c.b);
    }

    private string FloatColorToHex(float f)
    {
        string testString;
        // The component is taken to lie from 0 to 1. For example, 0.5 gives 127, which is written
        // as "7F".
        int i = (int)(f * 255);
        testString = i.ToString("X");
        // A single digit gets padded: 0.02 gives 5, so "5" becomes "05", keeping six digits in
        // all.
        if (testString.Length == 1)
            testString = "0" + testString;
        return testString;
    }
}
