/*
 * Stores a spawn position and an Euler rotation set in the Inspector, with no behaviour.
 */
using UnityEngine;
using Assets.Source.Masters;

public class LogsSpawnPoint : MonoBehaviour
{
    public Vector3 spawnPos;
    public Vector3 spawnRot;

}
