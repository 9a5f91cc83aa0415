/*
 * Sets a location marker's sprite and label, and places the label by an alignment mode chosen in
 * the inspector. The mode sets both the TextMeshPro alignment and a fixed local offset for the
 * text.
 */
using TMPro;
using UnityEngine;

public class LocationControl : MonoBehaviour
{
    public SpriteRenderer LocationIndiator;
    public TextMeshPro locationText;
    public enum TextAllignMent
    {
        Left,
        Middle,
        Right
    }
    public TextAllignMent textAllignMent = TextAllignMent.Left;
    
    /// <summary>
    /// Alignment and offset are applied again on every call, so a change to textAllignMent shows
    /// only on the next call. The offsets are local to the marker.
    /// </summary>
    public void setSpriteAndName(Sprite sprite, string name){
        LocationIndiator.sprite = sprite;
        locationText.text = name;
        if (textAllignMent == TextAllignMent.Left)
        {
            locationText.alignment = TextAlignmentOptions.TopLeft;
            locationText.transform.localPosition = new Vector3(2.14f,-0.55f,0f);
        }
        else if (textAllignMent == TextAllignMent.Right)
        {
            locationText.alignment = TextAlignmentOptions.TopRight;
            locationText.transform.localPosition = new Vector3(-0.3f, -0.55f, 0f);
        }
        else if (textAllignMent == TextAllignMent.Middle)
        {
            locationText.alignment = TextAlignmentOptions.Top;
            locationText.transform.localPosition = new Vector3(0.9f, -0.55f, 0f);
        }
        
    }

    /// <summary>
    /// Only the text changes; the alignment and position set earlier stay as they were.
    /// </summary>
    public void setLoationName(string name){
        locationText.text = name;
    }
}
