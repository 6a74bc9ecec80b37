/*
 * Pins the car camera's distance to 13 and height to 7 at start and again every frame, overriding
 * any other change to them.
 */
using UnityEngine;

public class kostilCamera : MonoBehaviour
{
    public RCCCarCamera CarCamera;

	private void Start()
	{
		CarCamera.distance = 13;
        CarCamera.height = 7;
    }

	private void Update()
	{
        CarCamera.distance = 13;
        CarCamera.height = 7;
    }
}
