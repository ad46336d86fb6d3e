using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A line under part of a price text: keeps the character range and shows its image only while
/// the range is not empty.
/// </summary>
public class Underline : MonoBehaviour
{
    public Image lineImage;

    public int start;
    public int length;

    public void SetRange(int start, int length)
    {
        this.start = start;
        this.length = length;
        lineImage.enabled = length > 0;
    }
}
