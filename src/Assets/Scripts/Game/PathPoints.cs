/*
 * Holds data for one path, edited in the inspector: two gap vectors, four pointer offsets,
 * optional fixed pointer points with type indices, and the FollowPath that goes with it. Other
 * scripts read these values or ask it to remove the FollowPath object.
 */
using UnityEngine;

public class PathPoints : MonoBehaviour
{
    public FollowPath m_pathController;
    public Vector3 placeGap;
    public Vector3 nextPlaceGap;
    [Header("Location Pointer Parameter")]
    public Vector3 PointerPositionLeft;
    public Vector3 PointerPositionRight;
    public Vector3 PointerPositionLeftCrossing;
    public Vector3 PointerPositionRightCrossing;
    [Header("Fixed Pointer Locatoin")]
    public bool FixedLocationPointters = false;
    /// <summary>
    /// Both arrays start with two entries each.
    /// </summary>
    public Vector3[] FixedPoints = new Vector3[2];
    public int[] FixedPointTypeIndex = new int[2];

    /// <summary>
    /// Destroys the whole GameObject that holds the FollowPath, not just the component.
    /// </summary>
    public void DestroyTheFollowPath(){
        Destroy(m_pathController.gameObject);
    }

    /// <summary>
    /// Chooses one of four offsets from the two flags. For example, Left false and Crossing true
    /// returns PointerPositionRightCrossing.
    /// </summary>
    public Vector3 ReturnPointerPositioin(bool Left, bool Crossing){
        if(Left && !Crossing){
            return PointerPositionLeft;
        }
        else if(Left && Crossing){
            return PointerPositionLeftCrossing;
        }
        else if(!Left && !Crossing){
            return PointerPositionRight;
        }
        else{
            return PointerPositionRightCrossing;
        }
    }
}
