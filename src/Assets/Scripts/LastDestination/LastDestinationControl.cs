/*
 * Dresses and places the marker for the level's last drop-off, builds the passenger's destination
 * line, and loops fireworks around the marker. Final destinations take their monument, scale,
 * label and offset from per-city arrays. Normal destinations index parallel arrays by the saved
 * NormalLocationCount. PlaceLastPosition runs once and stores savedCityIndex, which
 * PlayParticelEffect later reads for ParticlePadding. A final-mode placement therefore has to come
 * before the fireworks for the padding to match the city.
 */
using UnityEngine;

public class LastDestinationControl : MonoBehaviour
{
    public GameObject Monument;
    public LocationControl LocationName;

    /// <summary>
    /// One of these prefabs is picked at random for each firework burst.
    /// </summary>
    public GameObject[] MonumentParticle = new GameObject[3];
    [Header("Final Location Parameters")]
    public Vector3[] monumentPosition = new Vector3[10];
    public Vector3[] locationNamePosition = new Vector3[10];
    public float[] monumentScale = new float[10];
    public Vector3[] locationGap = new Vector3[10];
    public Sprite[] monumentSprite = new Sprite[10];
    /// <summary>
    /// Has an eleventh slot because city 0 is remapped to index 10 once NewYorkShown is set.
    /// Final-mode arrays read with that index need at least 11 entries.
    /// </summary>
    public Vector3[] ParticlePadding = new Vector3[11];
    [Tooltip("0 = straight, 1 = left/right")]
    public int[] PlacementType = new int[10];

    [Header("Normal Location Parameters")]
    public Vector3[] NormalMonumentPosition = new Vector3[10];
    public Vector3[] NormalLocationNamePosition = new Vector3[10];
    public float[] NormalMonumentScale = new float[10];
    public Vector3[] NormalLocationGap = new Vector3[10];
    public Sprite[] NormalMonumentSprite = new Sprite[10];
    public string[] NormalMonumentName = new string[10];
    [Tooltip("0 = straight, 1 = left/right")]
    public int[] NormalPlacementType = new int[10];


    public Vector3 lastDropPosition;
    bool set;

    public int FinalorNormal; // 1 means showing final destinations pba, 2 means showing normal destinaiton pba.
    public int savedCityIndex;

    /// <summary>
    /// Indexed by NormalLocationCount, so it needs an entry for every count reached from 2 upward.
    /// </summary>
    public string[] NormalLocatioinGeneralTypes = new string[0];

    /// <summary>
    /// Counts 0 and 1 return fixed lines. Higher counts look up the location type and pick a random
    /// phrase for it.
    /// </summary>
    public string LastLocationString()
    {
        int locationCount = PlayerPrefs.GetInt("NormalLocationCount");

        if (locationCount == 0)
        {
            return "Take me to the post office";
        }
        else if (locationCount == 1)
        {
            return "Hurry, I’m late for work!";
        }
        // Office, Work, School and Home get their own phrase sets; any other name falls through to
        // the generic templates below.
        string locatioName = NormalLocatioinGeneralTypes[locationCount];
        string[] OfficeText = new string[7] { "Take me to the office", "Get me to the office", "Going to the office", "Hurry, I am late for the office!", "Hurry, I am late for my meeting!", "Let’s go to the Office", "Bring me to the Office" };
        string[] WorkText = new string[7] { "Take me to work", "Get me to work", "Going to work", "Hurry, I am late for work!", "Hurry, I am late for my meeting!", "Let’s go to work", "Bring me to work" };
        string[] SchoolText = new string[6] { "Take me to school", "Get me to school", "Going to school", "Hurry, I am late for school!", "Let’s go to school", "Bring me to school" };
        string[] HomeText = new string[6] { "Take me to home", "Get me to home", "Going to home", "Home, Please", "Let’s go to home", "Bring me to home" };


        if (locatioName == "Office")
        {
            return OfficeText[Random.Range(0, OfficeText.Length)];
        }
        else if (locatioName == "Work")
        {
            return WorkText[Random.Range(0, WorkText.Length)];
        }
        else if (locatioName == "School")
        {
            return SchoolText[Random.Range(0, SchoolText.Length)];
        }
        else if (locatioName == "Home")
        {
            return HomeText[Random.Range(0, HomeText.Length)];
        }

        // The integer Random.Range excludes its maximum, giving 0 to 5, and 5 ends in the final
        // else. For example, "Park" with index 1 gives "Park, Please".
        int textIndex = Random.Range(0, 6); /// 6 is the number of generic texts
        if (textIndex == 0)
        {
            return "Take me to the " + locatioName;
        }
        else if (textIndex == 1)
        {
            return locatioName + ", Please";
        }
        else if (textIndex == 2)
        {
            return "Get me to the " + locatioName;
        }
        else if (textIndex == 3)
        {
            return "Let’s go to the " + locatioName;
        }
        else if (textIndex == 4)
        {
            return "Bring me to the " + locatioName;
        }
        else return "Going to the " + locatioName;
    }

    public TargetWalker Car;
    /// <summary>
    /// Final mode uses the cityIndex argument. Normal mode ignores it and reads the saved
    /// NormalLocationCount instead.
    /// </summary>
    public int returnPlacementType(int FinalorNormal, int cityIndex)
    {
        if (FinalorNormal == 1)
        {
            return PlacementType[cityIndex];
        }
        else
        {
            return NormalPlacementType[PlayerPrefs.GetInt("NormalLocationCount")];
        }
    }


    /// <summary>
    /// Runs once per component because of set. If GameCanvasControl is missing it returns without
    /// setting the flag, so a later call can still place the marker.
    /// </summary>
    public void PlaceLastPosition(Vector3 lastDropPositiion, int FinalorNormal)
    {
        if (!GameCanvasControl.Instance || set)
            return;

        if (FinalorNormal == 1)
        {
            int currentCity = GameCanvasControl.Instance.cityInfoIndex;
            savedCityIndex = currentCity;
            // After New York has been shown, city 0 uses the index-10 entries, and savedCityIndex
            // keeps that remapped value for the fireworks.
            if (currentCity == 0 && PlayerPrefs.GetInt("NewYorkShown") == 1)
            {
                currentCity = 10;
                savedCityIndex = currentCity;
            }
            Monument.transform.localScale = monumentScale[currentCity] * Vector3.one;
            Monument.transform.localPosition = monumentPosition[currentCity];
            Monument.GetComponent<SpriteRenderer>().sprite = monumentSprite[currentCity];
            LocationName.transform.localPosition = locationNamePosition[currentCity];
            LocationName.setLoationName(GameCanvasControl.Instance.lastLocation[currentCity]);
            // The marker sits at the drop point plus the city's gap, so a drop at (5,0,0) with a
            // gap of (0,2,0) puts it at (5,2,0).
            this.transform.position = lastDropPositiion + locationGap[currentCity];
        }
        else
        {
            int normalLocationIndex = PlayerPrefs.GetInt("NormalLocationCount");
            Monument.transform.localScale = NormalMonumentScale[normalLocationIndex] * Vector3.one;
            Monument.transform.localPosition = NormalMonumentPosition[normalLocationIndex];
            Monument.GetComponent<SpriteRenderer>().sprite = NormalMonumentSprite[normalLocationIndex];
            LocationName.transform.localPosition = NormalLocationNamePosition[normalLocationIndex];
            LocationName.setLoationName(NormalMonumentName[normalLocationIndex]);
            this.transform.position = lastDropPositiion + NormalLocationGap[normalLocationIndex];
        }
        set = true;
    }

    public void ActivateFireWorks()
    {
        int currentCity = GameCanvasControl.Instance.cityInfoIndex;
        if (currentCity == 0 && PlayerPrefs.GetInt("NewYorkShown") == 1)
        {
            currentCity = 10;
        }
        // The first burst comes after 0.2 s, and PlayParticelEffect then reschedules itself every
        // 1.5 s.
        Invoke("PlayParticelEffect", 0.2f);
    }

    void PlayParticelEffect()
    {
        // A coin flip mirrors the padding to the left or right side, with ±0.35 of jitter. With
        // padding (1.5,2), dir -1 and jitter 0.1, x is -1.4 and y is random in 0..2.
        float dir = 1;
        if (Random.Range(0, 2) == 0)
        {
            dir = -1;
        }

        float xJ = ParticlePadding[savedCityIndex].x * dir + Random.Range(-0.35f, 0.35f);
        float yj = Random.Range(0f, ParticlePadding[savedCityIndex].y);

        Vector3 spawnPos = transform.position + new Vector3(xJ, yj, 0);

        GameObject pfx = Instantiate(MonumentParticle[Random.Range(0, MonumentParticle.Length)]);
        pfx.transform.position = spawnPos;

        // The particle spawns either way, but the haptic tap and the sound play only with
        // vibration on and the level not complete.
        if (SettingsPanelControl.Instance.VibrationOn && !Car.LevelComplete)
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
            AudioManager.Instance.playSFX("FireWork", 0.25f);
        }

        // Nothing shown here cancels this self-repeating Invoke.
        Invoke("PlayParticelEffect", 1.5f);
    }
}
