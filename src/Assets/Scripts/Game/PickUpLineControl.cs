/*
 * Copies this object's IndexNumber into the shared IndexControl when setIndex is called.
 */
using UnityEngine;

public class PickUpLineControl : MonoBehaviour
{
    public IndexControl IC;
    public int IndexNumber;
    public void setIndex(){
        IC.IndexNumber = IndexNumber;
    }
}
