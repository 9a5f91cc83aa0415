using UnityEngine;

// A road piece's path; PathPoints removes it with DestroyTheFollowPath.
public class FollowPath : MonoBehaviour
{
}
