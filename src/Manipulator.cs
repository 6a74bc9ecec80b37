/*
 * Drives a hydraulic manipulator arm from on-screen joysticks and four scrollbars, rotating its
 * base, hand and grip transforms each frame and playing a hydraulic sound while anything moves.
 * Update reads the joystick axes and the pressed scrollbars, and RotateTransform eases each unit's
 * local X angle toward one end of its range. Those ranges come from the default angles that
 * StoreDefaults captures, so ReleaseAll or ReleaseUp should run before the scrollbars are used, or
 * the defaults stay 0. When the grip closes past 20 degrees, HandleTree attaches a rigidbody
 * object under unit3 to the arm, and opening the grip gives logs rigidbodies again.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Source.Audio;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Manipulator : MonoBehaviour
{
    public float sensitivity;
    public AudioSource hydSound;
    [Header("UI Units")]
    public Joystick rotateJoystick;
    public ManipulatorScrollbar unit1Scroll;
    public ManipulatorScrollbar unit2Scroll;
    public ManipulatorScrollbar unit3Scroll;
    public ManipulatorScrollbar unit4Scroll;
    [Header("Transforms")]
    public Transform rotTransform;
    public Transform unit1;
    public Transform unit2;
    public Transform unit3;
    public Transform unit4_top;
    public Transform unit4_bottom;

    public Rigidbody treeRigidbody;

    /// <summary>
    /// World-space X and Z angles of unit3 captured by StoreDefaults; Update forces unit3 back to
    /// them every frame so that only its yaw changes.
    /// </summary>
    float unit3rotX, unit3rotZ;

    /// <summary>
    /// Local X angles captured by StoreDefaults; RotateTransform uses them as range ends for unit1,
    /// for unit2 on its far side, and for both grip jaws.
    /// </summary>
    float unit1def, unit2def, unit4tdef, unit4bdef;

    /// <summary>
    /// Reset at the start of each Update and set by any rotation applied that frame; decides
    /// whether hydSound plays.
    /// </summary>
    bool playSound;
    /// <summary>
    /// True while the grip is open; HandleTree uses it to act only on the open/closed transition,
    /// not on every frame.
    /// </summary>
    bool isTreeReleased = true;

    void StoreDefaults()
    {
        unit3rotZ = unit3.eulerAngles.z;
        unit3rotX = unit3.eulerAngles.x;
        unit1def = unit1.localEulerAngles.x;
        unit2def = unit2.localEulerAngles.x;
        unit4tdef = unit4_top.localEulerAngles.x;
        unit4bdef = unit4_bottom.localEulerAngles.x;
    }

    /// <summary>
    /// Snaps the base and every unit to a fixed folded pose, then StoreDefaults recaptures the
    /// angles, so the scrollbar ranges and the unit3 lock follow this pose.
    /// </summary>
    public void ReleaseAll()
    {
        rotTransform.localRotation = Quaternion.identity;
        unit1.localEulerAngles = new Vector3(44.7f, 0, 0);
        unit2.localEulerAngles = new Vector3(123.5f, 0, 0);
        unit3.localEulerAngles = new Vector3(-153f, 0, 0);
        unit4_top.localEulerAngles = new Vector3(30, 0, 0);
        unit4_bottom.localEulerAngles = new Vector3(-34, 0, 0);
        StoreDefaults();
    }

    /// <summary>
    /// Same as ReleaseAll, but with a raised pose.
    /// </summary>
    public void ReleaseUp()
    {
        rotTransform.localRotation = Quaternion.identity;
        unit1.localEulerAngles = new Vector3(0, 0, 0);
        unit2.localEulerAngles = new Vector3(0, 0, 0);
        unit3.localEulerAngles = new Vector3(20.9f, 0, 0);
        unit4_top.localEulerAngles = new Vector3(30, 0, 0);
        unit4_bottom.localEulerAngles = new Vector3(-4, 0, 0);
        StoreDefaults();
    }

    /// <summary>
    /// Starts one coroutine per transform; they run concurrently, so all units swing back toward
    /// zero yaw together rather than one after another.
    /// </summary>
    public void ReleaseSmoothAll()
    {
        
        StartCoroutine(ReleaseSmooth(unit4_top));
        StartCoroutine(ReleaseSmooth(unit4_bottom));
        StartCoroutine(ReleaseSmooth(unit2));
        StartCoroutine(ReleaseSmooth(unit1));
        StartCoroutine(ReleaseSmooth(rotTransform));
    }
    
    /// <summary>
    /// Every 0.02 seconds sets the unit's yaw to a value eased from the base's current yaw toward
    /// 0, stopping once the unit's local Y angle is within 1 degree of 0.
    /// </summary>
    IEnumerator ReleaseSmooth(Transform unit)
    {
        float rotY = 0;

        while (Mathf.Abs(0 - unit.localEulerAngles.y) > 1)
        {
            yield return new WaitForSeconds(0.02f);
            rotY = Mathf.Lerp(rotTransform.transform.localEulerAngles.y, 0, Time.deltaTime);
            unit.transform.localRotation = Quaternion.Euler(0, rotY, 0);
        }
    }

    void Update()
    {
        playSound = false;
        //Update Rotation joystick
        float hor = CrossPlatformInputManager.GetAxis("RotationStickHor");
        float ver = CrossPlatformInputManager.GetAxis("RotationStickVer");

        // Lerp(y, y + 30, deltaTime) equals y + 30 * deltaTime, so the base turns about 30 degrees
        // per second; at 60 fps that is 0.5 degrees a frame. A zero axis leaves rot at 0, and
        // nothing is applied.
        float rot = 0;
        if (hor > 0)
            rot = Mathf.Lerp(rotTransform.transform.localEulerAngles.y, rotTransform.transform.localEulerAngles.y + 30, Time.deltaTime);
        if (hor < 0)
            rot = Mathf.Lerp(rotTransform.transform.localEulerAngles.y, rotTransform.transform.localEulerAngles.y - 30, Time.deltaTime);
        if (rot != 0)
        {
            rotTransform.transform.localRotation = Quaternion.Euler(0, rot, 0);
            playSound = true;
        }
        //Update Rotation hand joystick
        hor = CrossPlatformInputManager.GetAxis("RotationHandHor");
        ver = CrossPlatformInputManager.GetAxis("RotationHandVer");

        rot = 0;
        if (hor > 0)
            rot = Mathf.Lerp(unit3.transform.localEulerAngles.y, unit3.transform.localEulerAngles.y + 30, Time.deltaTime);
        if (hor < 0)
            rot = Mathf.Lerp(unit3.transform.localEulerAngles.y, unit3.transform.localEulerAngles.y - 30, Time.deltaTime);
        if (rot != 0)
        {
            unit3.transform.localRotation = Quaternion.Euler(unit3.transform.localEulerAngles.x, rot, 0);
            playSound = true;
        }
        //Stay unit3 z, x rotation
        if (unit3.eulerAngles.x != unit3rotX)
        {
            unit3.eulerAngles = new Vector3(unit3rotX, unit3.eulerAngles.y, unit3.eulerAngles.z);
        }
        // Each axis is written separately, so the X correction above is kept when Z is corrected.
        if (unit3.eulerAngles.z != unit3rotZ)
        {
            unit3.eulerAngles = new Vector3(unit3.eulerAngles.x, unit3.eulerAngles.y, unit3rotZ);
        }

        //Apply value to unit1
        if (unit1Scroll.pressed)
        {
            // unit1 moves between 69.7 degrees below its default and the default itself.
            RotateTransform(unit1def - 69.7f, unit1def, unit1, unit1Scroll);
        }
        //Apply value to unit2
        if (unit2Scroll.pressed)
        {
            // The range depends on unit2's local yaw: under 90 degrees it is -60 to 123.5;
            // otherwise it runs from the default to 183.5 above it, with the scrollbar inverted.
            if (Mathf.Abs(unit2.localEulerAngles.y) < 90)
            {
                RotateTransform(-60, 123.5f, unit2, unit2Scroll);
            }
            else
            {
                RotateTransform(unit2def, unit2def + 183.5f, unit2, unit2Scroll, true);
            }
        }
        //Apply value to unit4
        if (unit4Scroll.pressed)
        {
            // Top and bottom grip jaws share one scrollbar; the bottom one is inverted, so the
            // jaws move in opposite directions across their 30-degree ranges.
            RotateTransform(unit4tdef - 30, unit4tdef, unit4_top, unit4Scroll);
            RotateTransform(unit4bdef, unit4bdef + 30, unit4_bottom, unit4Scroll, true);
            //Rigidbody tree
            HandleTree();
        }

        // The sound keeps playing while any part moved this frame and stops in the first frame
        // with no movement.
        if (playSound)
        { 
            if (!hydSound.isPlaying)
                hydSound.Play();
        }
        else
        {
            hydSound.Stop();
        }
    }

    /// <summary>
    /// Reacts to the top jaw crossing 20 degrees. On closing, the first rigidbody under unit3 is
    /// parented to unit3, renamed Cargo and has its Rigidbody removed at once, so it moves with the
    /// arm instead of being simulated.
    /// </summary>
    void HandleTree()
    {
        if (unit4_top.transform.localEulerAngles.x > 20)
        {
            if (isTreeReleased)
            {
                treeRigidbody = GetTreeRigidbody();
                if (treeRigidbody != null)
                {
                    treeRigidbody.gameObject.transform.SetParent(unit3.transform);
                    treeRigidbody.gameObject.name = "Cargo";
                    Destroy(treeRigidbody, 0);
                }
            }
            isTreeReleased = false;
        }
        else
        {
            // On opening, rigidbodies are restored so that held logs fall.
            if (!isTreeReleased)
            { 
                AddRigidbodyToTree();
            }
            isTreeReleased = true;
        }
    }

    /// <summary>
    /// Gives every Log object in the scene a Rigidbody if it lacks one, then configures the first
    /// Rigidbody under unit3, if any, for free fall with gravity and a mass of 50.
    /// </summary>
    public void AddRigidbodyToTree()
    {
        Log[] logs = GameObject.FindObjectsOfType<Log>();

        foreach (Log log in logs)
        {
            if (!log.gameObject.GetComponent<Rigidbody>())
            {
                log.gameObject.AddComponent<Rigidbody>();
            }
        }

        treeRigidbody = unit3.GetComponentInChildren<Rigidbody>();
        if (treeRigidbody == null)
            return;
        treeRigidbody.isKinematic = false;
        treeRigidbody.useGravity = true;
        treeRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        treeRigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
        treeRigidbody.angularDrag = 7;
        treeRigidbody.mass = 50;
    }

    /// <summary>
    /// Returns the first Rigidbody on unit3 or its children and activates its object, or returns
    /// null when there is none; the result is also stored in treeRigidbody.
    /// </summary>
    Rigidbody GetTreeRigidbody()
    {
        treeRigidbody = unit3.GetComponentInChildren<Rigidbody>();
        if (treeRigidbody == null)
            return null;
        treeRigidbody.isKinematic = false;
        treeRigidbody.useGravity = false;
        treeRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        treeRigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
        treeRigidbody.angularDrag = 7;
        treeRigidbody.mass = 50;
        treeRigidbody.gameObject.SetActive(true);
        return treeRigidbody;
    }

    /// <summary>
    /// Eases the unit's local X angle toward minRot when the scrollbar value is below 0.5 and
    /// toward maxRot when it is above; exactly 0.5 leaves the unit still. invert flips the value so
    /// one scrollbar can drive two units in opposite directions.
    /// </summary>
    void RotateTransform(float minRot, float maxRot, Transform unit, ManipulatorScrollbar scrollbar, bool invert = false)
    {
        float xRot = 0;
        float val = scrollbar.value;
        if (invert)
        {
            val = 1 - val;
        }
        // localEulerAngles.x is reported in 0 to 360, so a negative end such as -60 appears as
        // 300. If the angle is above 360 + minRot, the unit is on that wrapped side and the
        // targets get 360 added: with minRot -60, x at 310 and val 0.3, the angle eases from 310
        // toward 300.
        if (val < 0.5f)
        {
            if (unit.transform.localEulerAngles.x > 360 + minRot)
            {
                xRot = Mathf.Lerp(unit.transform.localEulerAngles.x, 360 + minRot, Time.deltaTime * sensitivity);
            }
            else
            {
                xRot = Mathf.Lerp(unit.transform.localEulerAngles.x, minRot, Time.deltaTime * sensitivity);
            }
        }
        else if (val > 0.5f)
        {
            if (unit.transform.localEulerAngles.x > 360 + minRot)
            {
                xRot = Mathf.Lerp(unit.transform.localEulerAngles.x, 360 + maxRot, Time.deltaTime * sensitivity);
            }
            else
            {
                xRot = Mathf.Lerp(unit.transform.localEulerAngles.x, maxRot, Time.deltaTime * sensitivity);
            }
        }
        // Nothing is written while xRot stays 0, so sound is flagged only for an actual step.
        if (xRot != 0)
        {
            unit.localRotation = Quaternion.Euler(xRot, unit.localEulerAngles.y, unit.localEulerAngles.z);
            playSound = true;
        }
    }
}
