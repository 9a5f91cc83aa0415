using UnityEngine;

// A speech bubble that takes one of its sprites at random.
public class SpriteChanger : MonoBehaviour
{
    public Sprite[] BubbleSprites;

    public void ChangeSprite()
    {
        GetComponent<SpriteRenderer>().sprite = BubbleSprites[Random.Range(0, BubbleSprites.Length)];
    }
}
