/*
 * Each frame during play, turns this object so that it points toward GameMaster's current target,
 * rotating around the vertical axis only. Its mesh is hidden in free ride and on levels that set
 * loadLogs.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;

public class TargetArrow : MonoBehaviour
{
    Transform target;
    MeshRenderer mr;

    void Start()
    {
        mr = GetComponentInChildren<MeshRenderer>();
    }

    void Update()
    {
        if (GameMaster.instance.gameState != GameMaster.GameState.Play)
            return;

        if (DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE || DataContainer.instance.levelSettings[DataContainer.instance.currentLevel].loadLogs)
        {
            if (mr.enabled)
                mr.enabled = false;
            return;
        }
        else if(!mr.enabled)
            mr.enabled = true;

        // Follows changes to GameMaster's target without any callback.
        if (target != GameMaster.instance.target)
            target = GameMaster.instance.target;

        if (target == null)
            return;

        // The forward direction runs from the target to this object.
        Quaternion rot = (Quaternion.LookRotation(transform.position - target.position, Vector3.down)); 
        // Zeroing the x and z components of the quaternion leaves only the turn around the
        // vertical axis.
        rot.x = 0;
        rot.z = 0;
        transform.rotation = rot;
    }
}
