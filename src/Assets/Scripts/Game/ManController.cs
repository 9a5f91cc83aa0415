/*
 * Drives one passenger through a ride. walk moves the passenger toward the car, and
 * walkTowardsDropPoint moves them from the car to their drop point. Both use one coroutine, which
 * runs until walking is cleared. Trigger contacts move the ride forward. Touching the car counts
 * the pick-up, fades the passenger out, and restarts the car. After that, the drop detector counts
 * the drop, shows a text, pays money and restarts the car, and the drop point stops the walk.
 * PickedByCar picks which phase a trigger belongs to, and it must be set before the drop triggers
 * can count.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ManController : MonoBehaviour
{
    public SpriteAnimator animator;
    public bool walking = false;
    public bool PickedByCar = false;
    public IndexControl ManDropPoint;
    public GameObject InspireText;
    public GameObject LastLocationInspireText;
    public float speed = 2.0f;
    bool hideCalled = false;
    public LastDestinationControl LDC;
    public TargetWalker Car;
    public Sprite popUpManSprite;
    public GameCanvasControl GCC;
    public int Index;
    
    void Start()
    {
        animator  = GetComponent<SpriteAnimator>(); 
    }

    /// <summary>
    /// Holds the one running walk coroutine, so the trigger handler can stop it. Starting a new
    /// walk replaces the stored reference.
    /// </summary>
    IEnumerator coroutine;
    public void walk(){
            animator.PlayWalkingAnimation();
            walking = true;
            // Vector3 is a struct, so the target is the car's position at this moment. The
            // passenger does not follow the car if it moves afterwards.
            coroutine = walkCoroutine(Car.transform.position);
            StartCoroutine(coroutine);
            if (!hideCalled)
            {
                hideCalled = true;
            }
    }

    public void walkTowardsDropPoint(){
            // The passenger was faded to 0 at pick-up. This fades them back in, starting from the
            // car and facing the same way as the drop point.
            GetComponent<SpriteRenderer>().DOFade(1, 0.25f);
            transform.position = Car.transform.position;
            transform.eulerAngles = ManDropPoint.transform.eulerAngles;
            animator.PlayWalkingAnimation();
            walking = true;
            coroutine = walkCoroutine(ManDropPoint.transform.position);
            StartCoroutine(coroutine);
    }

    IEnumerator walkCoroutine(Vector3 desination)
    {
            while (walking)
            {
                // MoveTowards never overshoots, so the passenger stops at the target. The loop
                // still runs every frame until walking is set to false.
                transform.position = Vector3.MoveTowards(transform.position,desination,speed*Time.deltaTime);
                yield return null;
            }
    }


    void PlayDoorOpenSound()
    {
        AudioManager.Instance.playSFX("DoorOpen", 0.5f);
    }

    void playDoorCloseSound()
    {
        AudioManager.Instance.playSFX("DoorClose", 0.5f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Before pick-up, only the Car tag matters. After pick-up, the drop-side tags are checked.
        if (!PickedByCar)
        {
            if (collision.gameObject.CompareTag("Car"))
            {
                StopCoroutine(coroutine);
                PlayDoorOpenSound();
                Invoke("playDoorCloseSound", 0.3f);
                Car.menPicked++;
                // This runs once for the last passenger to board. It shows a popup above the car
                // with the name of the last destination.
                if(Car.menPicked == Car.MenToPickUpList.Count)
                {
                    string text = string.Empty;
                    if (LDC.FinalorNormal == 1)
                    {
                        int index = GameCanvasControl.Instance.cityInfoIndex;
                        // For city info index 0, once the NewYorkShown flag has been saved as 1,
                        // entry 10 of lastLocation is shown instead of entry 0.
                        if(index == 0 && PlayerPrefs.GetInt("NewYorkShown") == 1)
                        {
                            index = 10;
                        }
                        text = GameCanvasControl.Instance.lastLocation[index];
                    }
                    else
                    {
                        text = LDC.LastLocationString();
                    }
                    GameObject InspirationalText;
                    // Texts of 15 characters or more use the larger popup prefab. Shorter ones use
                    // the normal prefab with a changed sprite.
                    if (text.Length >= 15)
                    {
                        InspirationalText = Instantiate(LastLocationInspireText);
                    }
                    else
                    {
                        InspirationalText = Instantiate(InspireText);
                        InspirationalText.GetComponent<SpriteChanger>().ChangeSprite();
                    }
                    
                    Car.lastLocationPopUp = InspirationalText;
                    InspirationalText.transform.position = Car.transform.position;
                    InspirationalText.transform.eulerAngles = Car.transform.eulerAngles;
                    
                    InspirationalText.transform.SetParent(Car.transform);
                    InspirationalText.transform.DOMoveY(InspirationalText.transform.position.y - 1.25f, 0.5f);
                    // The popup is a child of the car, so its scale is multiplied by the car's.
                    // Dividing by the car's x scale gives a world size of about 0.95. For example,
                    // a car scale of 0.5 gives a local target of 1.9.
                    InspirationalText.transform.DOScale(0.95f/Car.transform.localScale.x, 0.5f).SetEase(Ease.OutBack);
                    InspirationalText.transform.GetChild(0).GetComponent<TextMeshPro>().sortingOrder = 9;
                    InspirationalText.transform.GetChild(0).GetComponent<TextMeshPro>().text = text;
                    // The popup pops in over 0.5 s, stays for 1.5 s, then shrinks to 0.
                    InspirationalText.transform.DOScale(0, 0.5f).SetDelay(1.5f).SetEase(Ease.InBack);
                }
                ProgresBarControl.Instance.ProgressBarActivity(false);
                PickedByCar = true;
                walking = false;
                animator.StopWalkingAnimation();
                // The car resumes only after the fade-out finishes, that is, 0.1 s delay plus 0.25
                // s. Until then it stays stopped.
                GetComponent<SpriteRenderer>().DOFade(0, 0.25f).SetDelay(0.1f).OnComplete(()=>{
                if (SettingsPanelControl.Instance.VibrationOn)
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                }
                Car.m_running = true;
                Car.pickUpAction = false;
                Car.stopAction = false;
                Car.m_speed = 1f;
                });
            }
            
        }
        else
        {
            if (collision.gameObject.CompareTag("ManDropDetector"))
            {
                // The counters are updated first. MenDropped is already incremented when it is
                // used below to choose the emoji.
                Car.MenDropped++;
                ProgresBarControl.Instance.ProgressBarActivity(true);
                Car.currentManIndex++;
                Car.m_running = true;
                Car.pickUpAction = false;
                Car.stopAction = false;
                Car.DontShowLocation = false;
                Car.DontShowTexting = false;
                Car.DistanceTraveled = 0f;
                Vector3 finalCoordinate = transform.position;
                // Integer Random.Range leaves out 45, so the base fare is 20 to 44.
                int moneyIncrement = Random.Range(20,45);
                int multiplier = 1;
                
                if(PlayerPrefs.GetInt("VIP") == 1)
                {
                    multiplier = 2;
                }
                GameObject InspirationalText = Instantiate(InspireText);
                if (ManDropPoint.middle)
                {
                    InspirationalText.transform.position = transform.position + new Vector3(0,0,0);
                }
                
                
                // This assignment comes after the middle one and always runs, so the text starts
                // 0.25 units left of the passenger when right is set, and 0.25 units right
                // otherwise.
                if (ManDropPoint.right)
                {
                    InspirationalText.transform.position = transform.position + new Vector3(-0.25f, 0, 0);
                }
                else
                {
                    InspirationalText.transform.position = transform.position + new Vector3(0.25f, 0, 0);
                }

                InspirationalText.transform.SetParent(transform);
                if (ManDropPoint.middle)
                {
                    InspirationalText.transform.DOMoveY(InspirationalText.transform.position.y + 2f, 0.5f);
                    // finalCoordinate follows the text's rise, plus an extra 0.25 for middle
                    // points. GiveMoney gets a point above the passenger.
                    finalCoordinate += new Vector3(0,2.25f, 0);
                }
                else
                {
                    InspirationalText.transform.DOMoveY(InspirationalText.transform.position.y + 1.25f, 0.5f);
                    finalCoordinate += new Vector3(0, 1.25f, 0);
                }
                
                InspirationalText.transform.DOScale(0.95f/transform.localScale.x, 0.5f).SetEase(Ease.OutBack);
                InspirationalText.transform.GetChild(0).GetComponent<TextMeshPro>().sortingOrder = 9;
                // The saved index moves through InspirationTexts across drops and sessions. When
                // the next index would run past the end, it goes back to 0 and the texts are
                // reshuffled.
                int currentInspireTextIndex = PlayerPrefs.GetInt("inspireTextIndex");
                string inspieTextGoal = GCC.InspirationTexts[currentInspireTextIndex];
                string emojiText = GCC.inspireEmoji[Car.MenDropped-1].ToString();
                if (currentInspireTextIndex+1 >= GCC.InspirationTexts.Length)
                {
                    PlayerPrefs.SetInt("inspireTextIndex",0);
                    DeviceSupport.Instance.ReshuffleInspireText();
                }
                else
                {
                    PlayerPrefs.SetInt("inspireTextIndex", currentInspireTextIndex + 1);
                }
                // TextMeshPro's sprite tag adds an emoji from the sprite asset after the phrase.
                // For example, the second drop uses inspireEmoji[1].
                string inspireText = inspieTextGoal + " <sprite=" + emojiText + ">";
                InspirationalText.transform.GetChild(0).GetComponent<TextMeshPro>().text = inspireText;
                InspirationalText.transform.DOScale(0, 0.5f).SetDelay(1.5f).SetEase(Ease.InBack);

                // On the final drop of a final route, 3 replaces any VIP multiplier of 2. For
                // example, a base fare of 30 pays 90.
                if(Car.menPicked == Car.MenToPickUpList.Count && LDC.FinalorNormal == 1)
                {
                    LDC.ActivateFireWorks();
                    multiplier = 3;
                }

                Car.GiveMoney(finalCoordinate, moneyIncrement * multiplier);
            }
            
            // Reaching the drop point ends the walk. The passenger stays where they stop.
            if (collision.gameObject.CompareTag("ManDropPoint"))
            {
                animator.StopWalkingAnimation();
                StopCoroutine(coroutine);
                walking = false;
            }
        }
        
    }

    /// <summary>
    /// Does the same car restart as the fade callback in the pick-up branch. It turns on haptics if
    /// vibration is enabled, and sets the car running at speed 1.
    /// </summary>
    void ResumeCarAfterPickUp(){
                if (SettingsPanelControl.Instance.VibrationOn)
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                }
                Car.m_running = true;
                Car.pickUpAction = false;
                Car.stopAction = false;
                Car.m_speed = 1f;
    }
}
