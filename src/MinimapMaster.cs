/*
 * Keeps the minimap's car marker 10 units above the player's car, and moves it only while the game
 * is in the Play state.
 */
using UnityEngine;
using Assets.Source.Masters;

public class MinimapMaster : MonoBehaviour
{

    public Transform carPoint;

    void Update()
    {
        if (GameMaster.instance.gameState != GameMaster.GameState.Play)
            return;

        Vector3 carPos = GameMaster.instance.playerCarGO.transform.position;
        carPoint.position = new Vector3(carPos.x, carPos.y + 10, carPos.z);
    }
}
