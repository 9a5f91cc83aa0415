/*
 * Runs a pickup and drop progress bar. Its child Image segments sit in a grid sized to the
 * TargetWalker's number of men to pick up, and each segment is recoloured as men are picked up and
 * dropped. Awake stores the object as the static Instance. StartProgressBarActivity has to run
 * before ProgressBarActivity, because it turns on and resets the segments.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgresBarControl : MonoBehaviour
{
    public static ProgresBarControl Instance;
    public GridLayoutGroup gl;
    public TargetWalker Car;
    public Color idleColor;
    public Color PickUpColor;
    public Color DropColor;
    public Image startLevelIndicator;
    public Image EndLevelIndicator;
    public Image NumberPanel1;
    public Image NumberPanel2;
    public RectTransform ProgressPanel;

    private void Awake() {
        Instance = this;
    }
    /// <summary>
    /// Slides the panel into view over 0.25 seconds. On long devices it slides lower, to -116, and
    /// is scaled to 0.8.
    /// </summary>
    public void StartProgressBarActivity(){
        if (DeviceSupport.Instance.longDevice)
        {
            ProgressPanel.DOAnchorPosY(-116,0.25f);
            ProgressPanel.transform.localScale = 0.8f*Vector3.one;
        }
        else
        {
            ProgressPanel.DOAnchorPosY(-66, 0.25f);
        }
        int level = Car.MenToPickUpList.Count;
        gl = GetComponent<GridLayoutGroup>();
        // Only counts from 1 to 5 have a cell width; any other count keeps the grid's current
        // cellSize.
        if (level == 1)
        {
            gl.cellSize = new Vector2(500,53);
        }
        if (level == 2)
        {
            gl.cellSize = new Vector2(215, 53);
        }
        if (level == 3)
        {
            gl.cellSize = new Vector2(145, 53);
        }
        if (level == 4)
        {
            gl.cellSize = new Vector2(108, 53);
        }
        if (level == 5)
        {
            gl.cellSize = new Vector2(85, 53);
        }
        // Needs at least level child segments.
        for (int i = 0; i < level; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
            transform.GetChild(i).GetComponent<Image>().color = idleColor;
        }
    }

    public void startEndControl(bool start){
        if (start)
        {
            startLevelIndicator.color = DropColor;
        }
        else
        {
            EndLevelIndicator.color = DropColor;
        }
    }

    /// <summary>
    /// The counts start at 1, so the segment index is the count minus 1. For example, menPicked 2
    /// colours child 1 with PickUpColor.
    /// </summary>
    public void ProgressBarActivity(bool dropped){
        int menPicked = Car.menPicked;
        int menDropped = Car.MenDropped;
        if (!dropped)
        {
            transform.GetChild(menPicked - 1).GetComponent<Image>().color = PickUpColor;
        }
        else
        {
            transform.GetChild(menDropped - 1).GetComponent<Image>().color = DropColor;
        }
    }

    public void FadeProgressPanel(){
        // A fade with zero duration sets alpha to 0 at once and hides the bar, both number panels
        // and their texts.
        GetComponent<Image>().DOFade(0,0f);
        NumberPanel1.DOFade(0, 0f);
        NumberPanel1.transform.GetChild(0).GetComponent<Text>().DOFade(0, 0f);
        NumberPanel2.DOFade(0, 0f);
        NumberPanel2.transform.GetChild(0).GetComponent<Text>().DOFade(0, 0f);
        foreach (Transform child in transform)
        {
            child.GetComponent<Image>().DOFade(0, 0f);
        }
    }

}
