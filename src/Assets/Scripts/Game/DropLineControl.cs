using UnityEngine;

// A drop point on the road; IG is where the man is dropped.
public class DropLineControl : MonoBehaviour
{
    public IndexControl IG;
}
