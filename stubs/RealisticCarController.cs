// Stand-in for the Realistic Car Controller asset: the fields that the scripts set. The car's physics is not rebuilt.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public int currentGear;
    public bool changingGear;
    public float steerInput;
}

public class RCCCarCamera : MonoBehaviour
{
    public float distance;
    public float height;
}
