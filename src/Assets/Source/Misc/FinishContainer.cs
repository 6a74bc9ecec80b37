/*
 * Marks a finish point with a child arrow that bobs up and down above it, and reacts to objects
 * entering its trigger. Start finds the child named "ArrowGO" and records its world position as
 * the rest point, which Update eases toward and away from each frame. In career mode the player
 * reaching the trigger during play wins the level. In free ride the arrow stays still, and cargo
 * delivered here is destroyed for a cash reward.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;

namespace Assets.Source.Misc
{
    public class FinishContainer : MonoBehaviour
    {
        public GameObject arrow;

        public float movementDistance = 0.3f;
        /// <summary>
        /// Only a starting value: Start replaces it with the arrow's world position.
        /// </summary>
        public Vector3 defPos = new Vector3(0, 0.2f, 0);

        /// <summary>
        /// Direction of the bob: 1 moves the target above defPos, -1 below it.
        /// </summary>
        float multiplier = 1;

        void Start()
        {
            arrow = transform.FindChild("ArrowGO").gameObject;
            arrow.SetActive(true);
            defPos = arrow.transform.position;
        }

        void Update()
        {
            if (DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
                return;

            // Negated, this is the arrow's height above defPos; for example, an arrow 0.28 above
            // gives def = -0.28.
            float def = (defPos.y - arrow.transform.position.y);
            // Each frame covers a fraction of the remaining gap equal to deltaTime times 3, so the
            // arrow slows as it nears the target.
            arrow.transform.position = Vector3.Lerp(arrow.transform.position, new Vector3(defPos.x, defPos.y + movementDistance * multiplier, defPos.z), Time.deltaTime * 3f);
            // With the default 0.3 distance, the arrow turns downward once it is more than 0.27
            // above defPos.
            if (def * -1 > movementDistance * 0.9f * multiplier && def * -1 > 0)
                multiplier = -1;
            // While moving down, the threshold is -0.27, so the arrow turns upward as soon as it
            // drops below defPos.
            if (def*-1 > movementDistance * 0.9f * multiplier && def*-1 < 0)
                multiplier = 1;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Player" && GameMaster.instance.gameState == GameMaster.GameState.Play && DataContainer.instance.gameMode == DataContainer.GameModes.CAREER)
            {
                arrow.SetActive(false);
                GameMaster.instance.ChangeGameState(GameMaster.GameState.Win);
            }
            if (other.tag == "Cargo" && GameMaster.instance.gameState == GameMaster.GameState.Play && DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
            {
                Destroy(other.gameObject);
                DataContainer.instance.userCash += 100;
            }
        }
    }
}
