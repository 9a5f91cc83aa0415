/*
 * Builds the passengers for a level. SpawnMen shuffles the prefab array and creates one passenger
 * for each pick-up point. setPickandDropPoint places each passenger at their pick-up point, links
 * them to the car, LDC and their drop point, and records their popup sprite in GCC. Start then
 * places the last destination at the drop point that goes with the final pick-up.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ManSpawner : MonoBehaviour
{
    public ManController[] Men = new ManController[8];
    public List<PickUpLineControl> PickUpPoints;
    public List<DropLineControl> DropOffPoints;
    public TargetWalker Car;
    public GameCanvasControl GCC;
    public LastDestinationControl LDC;

    void Start()
    {
        SpawnMen();
        // The index PickUpPoints.Count - 1 is used for DropOffPoints, so there must be at least as
        // many drop points as pick-up points.
        LDC.PlaceLastPosition(DropOffPoints[PickUpPoints.Count - 1].IG.transform.position, LDC.FinalorNormal);
    }

    void ReshuffleMen (ManController[] MenArray)
    {
        for (int t = 0; t < MenArray.Length; t++)
        {
            ManController tmp = MenArray[t];
            int r = Random.Range(t, MenArray.Length);
            MenArray[t] = MenArray[r];
            MenArray[r] = tmp;
        }
    }

    public void SpawnMen()
    {
        // This shuffles the prefab array itself, so each spawn draws a new random set of
        // characters. Men needs at least as many entries as there are pick-up points.
        ReshuffleMen(Men);
        for (int i = 0; i < PickUpPoints.Count; i++)
        {
            
            // With worldPositionStays set to true, the clone keeps its world pose when it is
            // parented here. setPickandDropPoint then places it.
            ManController man = Instantiate(Men[i], this.transform, true);
            man.GCC = GCC;
            // The order of the list matches the pick-up point index. ManController compares
            // menPicked with this count to spot the last pick-up.
            Car.MenToPickUpList.Add(man);
            setPickandDropPoint(i, man);
        }

        GCC.ActivateGameCanvas();
    }

    public void setPickandDropPoint(int index, ManController Man)
    {
        Man.transform.position = PickUpPoints[index].IC.transform.position;
        Man.transform.eulerAngles = PickUpPoints[index].IC.transform.eulerAngles;
        Man.Index = index;
        GCC.PickUpManSprite[index] = Man.popUpManSprite;
        Man.ManDropPoint = DropOffPoints[index].IG;
        Man.Car = Car;
        Man.LDC = LDC;
    }
}
