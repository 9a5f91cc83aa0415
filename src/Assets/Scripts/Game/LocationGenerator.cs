/*
 * Places the sites of one city at this object's children. Start reads the current city from
 * GameCanvasControl.Instance and passes the matching list of names, with the shared Location_Index
 * list, to assignlocationandName. That method shuffles both arrays together and then hands each
 * child's LocationControl a sprite and a name. Each call works on fresh arrays made by ToArray, so
 * the serialized lists keep their order.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationGenerator : MonoBehaviour
{
    public List<string> Paris_Locations;
    public List<string> NewYorkLocations;
    public List<string> LondonLocations;
    public List<string> CairoLocations;
    public List<string> PisaLocations;
    public List<string> MoscowLocations;
    public List<string> AgraLocations;
    public List<string> BrazilLocations;
    public List<string> SanFranciscoLocqtions;
    public List<string> SydneyLocations;
    public List<int> Location_Index;
    public Sprite[] locationSprite = new Sprite[8];

    /// <summary>
    /// Shuffles the two parallel arrays in place with one Fisher-Yates pass. The same random swap
    /// is applied to both, so a name stays paired with its sprite index. locationPosition must be
    /// at least as long as location.
    /// </summary>
    void ReshuffleLocation(string[] location, int[] locationPosition)
    {
        for (int t = 0; t < location.Length; t++)
        {
            string tmp = location[t];
            int tmpP = locationPosition[t];

            // Unity's integer Random.Range leaves out the upper bound, so r runs from t to
            // Length-1. Picking r == t leaves the item where it is, which keeps every order
            // equally likely.
            int r = Random.Range(t, location.Length);
            location[t] = location[r];
            locationPosition[t] = locationPosition[r];

            location[r] = tmp;
            locationPosition[r] = tmpP;
        }
    }

    void Start()
    {

        // The checks are separate ifs, not else-ifs, but City has only one value, so at most one
        // branch runs. If no branch matches, the children are never set up.
        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.New_York)
        {
            assignlocationandName(NewYorkLocations.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Sydney)
        {
            assignlocationandName(SydneyLocations.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.London)
        {
            assignlocationandName(LondonLocations.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Paris)
        {
            assignlocationandName(Paris_Locations.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Egypt)
        {
            assignlocationandName(CairoLocations.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Italy)
        {
            assignlocationandName(PisaLocations.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Moscow)
        {
            assignlocationandName(MoscowLocations.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.India)
        {
            assignlocationandName(AgraLocations.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.SanFrancisco)
        {
            assignlocationandName(SanFranciscoLocqtions.ToArray(), Location_Index.ToArray());
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Brazil)
        {
            assignlocationandName(BrazilLocations.ToArray(), Location_Index.ToArray());
        }
    }


    /// <summary>
    /// Children are filled in hierarchy order. When there are more children than names, the counter
    /// wraps and the names repeat. For example, 5 children and 3 names give the name positions
    /// 0,1,2,0,1.
    /// </summary>
    void assignlocationandName(string[] locations, int[] locationIndex){
        ReshuffleLocation(locations, locationIndex);
        int loc_Index = 0;
        foreach (Transform location in transform)
        {
            // The shuffled index picks the sprite, so each entry of Location_Index must be a valid
            // index into locationSprite (8 slots by default).
            location.GetComponent<LocationControl>().setSpriteAndName(locationSprite[locationIndex[loc_Index]], locations[loc_Index]);
            loc_Index++;
            if (loc_Index >= locations.Length)
            {
                loc_Index = 0;
            }
        }
    }
}
