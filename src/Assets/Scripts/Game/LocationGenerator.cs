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

    void ReshuffleLocation(string[] location, int[] locationPosition)
    {
        for (int t = 0; t < location.Length; t++)
        {
            string tmp = location[t];
            int tmpP = locationPosition[t];

            int r = Random.Range(t, location.Length);
            location[t] = location[r];
            locationPosition[t] = locationPosition[r];

            location[r] = tmp;
            locationPosition[r] = tmpP;
        }
    }

    void Start()
    {

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.New_York)
        {
            string[] NY_Locations = NewYorkLocations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Sydney)
        {
            string[] NY_Locations = SydneyLocations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.London)
        {
            string[] NY_Locations = LondonLocations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Paris)
        {
            string[] NY_Locations = Paris_Locations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Egypt)
        {
            string[] NY_Locations = CairoLocations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Italy)
        {
            string[] NY_Locations = PisaLocations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Moscow)
        {
            string[] NY_Locations = MoscowLocations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.India)
        {
            string[] NY_Locations = AgraLocations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.SanFrancisco)
        {
            string[] NY_Locations = SanFranciscoLocqtions.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }

        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.Brazil)
        {
            string[] NY_Locations = BrazilLocations.ToArray();
            int[] NY_Locations_index = Location_Index.ToArray();
            assignlocationandName(NY_Locations, NY_Locations_index);
        }
    }


    void assignlocationandName(string[] locations, int[] locationIndex){
        ReshuffleLocation(locations, locationIndex);
        int loc_Index = 0;
        foreach (Transform location in transform)
        {
            location.GetComponent<LocationControl>().setSpriteAndName(locationSprite[locationIndex[loc_Index]], locations[loc_Index]);
            loc_Index++;
            if (loc_Index >= locations.Length)
            {
                loc_Index = 0;
            }
        }
    }
}
