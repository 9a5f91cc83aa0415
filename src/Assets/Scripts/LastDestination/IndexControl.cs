/*
 * Unity component holding two public flags and an integer index, editable in the Inspector.
 */
using UnityEngine;

public class IndexControl : MonoBehaviour
{
    public bool right;
    public bool middle;
    public int IndexNumber;
}
