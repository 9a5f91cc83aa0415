using UnityEngine;

// A road piece's path: the points a car follows on it.
public class FollowPath : MonoBehaviour
{
    public Transform[] PathPoints;
}
