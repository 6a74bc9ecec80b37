/*
 * Records a rescue checkpoint and restores it when the player pays for a rescue. The checkpoint
 * holds the player car's world pose, the trailer's local pose, and the pose of each Cargo-tagged
 * collider found in a box near the car. ShowPopup pauses time and enables the call button only
 * when cash covers rescuePrice and a checkpoint exists. CallBtnClick takes the money and restores
 * every pose, while CancelBtnClick just closes the popup and resumes time. All of this state lives
 * in the nested RespawnInfo, and AddPlayerPosintion must run before any rescue can succeed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Utilities;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.Masters
{
    public class RescueMaster : MonoBehaviour, ISingleton
    {
        /// <summary>
        /// Awake overwrites this every time, while singleton() keeps the first instance and
        /// destroys later duplicates.
        /// </summary>
        public static RescueMaster instance;

        public GameObject rescuePopup;
        public Button callButton;
        public Text rescuePriceText;
        /// <summary>
        /// Compared against DataContainer.instance.userCash in ShowPopup; for example, 150 cash
        /// against 200 leaves the call button disabled.
        /// </summary>
        public int rescuePrice = 200;

        /// <summary>
        /// canSpawn starts false, so RespawnPlayer does nothing until AddPlayerPosintion has taken
        /// a snapshot.
        /// </summary>
        public RespawnInfo respInfo = new RespawnInfo(false, Vector3.zero, Quaternion.identity, Vector3.zero, Quaternion.identity, new List<RespawnInfo.LogsInfo>());

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// The trailer is stored in local space, so restoring it places it relative to its parent.
        /// Each call appends to logsInfo without clearing it; only ClearInfo empties the list.
        /// </summary>
        public void AddPlayerPosintion()
        {
            Vector3 playerPos = GameMaster.instance.playerCarGO.transform.position;
            Quaternion playerRot = GameMaster.instance.playerCarGO.transform.rotation;
            respInfo.trailerPos = GameMaster.instance.trailer.transform.localPosition;
            respInfo.trailerRot = GameMaster.instance.trailer.transform.localRotation;
            respInfo.playerPos = playerPos;
            respInfo.playerRot = playerRot;
            respInfo.canSpawn = true;

            BoxCollider col = GameMaster.instance.cargoSpawnPoint.GetComponent<BoxCollider>();
            // This world-axis offset is not rotated with the car, so the box shifts differently
            // depending on the car's heading.
            Vector3 boxPos = playerPos + new Vector3(-1.872f,1.918f,0);
            // Turns the box 90 degrees about Y relative to the car.
            Quaternion boxRot = Quaternion.Euler(playerRot.eulerAngles.x, playerRot.eulerAngles.y + 90, playerRot.eulerAngles.z);
            // With a cast distance of 0, BoxCastAll acts as an overlap test at the start pose. The
            // half extents are half the BoxCollider's size taken from the cargo spawn point.
            RaycastHit[] hits = Physics.BoxCastAll(boxPos, col.size * 0.5f, GameMaster.instance.playerCarGO.transform.forward, boxRot, 0);

            foreach (RaycastHit hit in hits)
            {
                // Only Cargo-tagged hits are saved, each at its current pose, which becomes its
                // restore target.
                if (hit.collider.tag == "Cargo")
                {

                    AddLog(hit.collider.transform.position, hit.collider.transform.rotation, hit.collider.gameObject);

                }
            }
        }

        /// <summary>
        /// Keeps a reference to the GameObject; pos and rot are structs, so they are stored by
        /// value.
        /// </summary>
        public void AddLog(Vector3 pos, Quaternion rot, GameObject go)
        {
            RespawnInfo.LogsInfo li = new RespawnInfo.LogsInfo(go, pos, rot);
            respInfo.logsInfo.Add(li);
        }

        /// <summary>
        /// Objects whose GameObject is inactive are left where they are.
        /// </summary>
        public void RespawnLog()
        {
            if (respInfo.logsInfo.Count > 0)
                foreach (RespawnInfo.LogsInfo logInfo in respInfo.logsInfo)
                    if (logInfo.logGO.activeSelf)
                    {
                        logInfo.logGO.transform.position = logInfo.logPos;
                        logInfo.logGO.transform.rotation = logInfo.logRot;
                    }
        }

        /// <summary>
        /// Returns early without a snapshot. The gear, shifting flag, steering and gearbox
        /// scrollbar are set to 0 so the car restarts from gear 0. Time is paused while the
        /// transforms move and then set to 1.
        /// </summary>
        private void RespawnPlayer()
        {
            if (!respInfo.canSpawn)
                return;
            Time.timeScale = 0;
            RCCCarControllerV2 carController = GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>();
            carController.currentGear = 0;
            carController.changingGear = false;
            carController.steerInput = 0;
            UIMaster.instance.gearBoxScrollbar.value = 0;
            carController.transform.position = respInfo.playerPos;
            carController.transform.rotation = respInfo.playerRot;
            GameMaster.instance.trailer.transform.localPosition = respInfo.trailerPos;
            GameMaster.instance.trailer.transform.localRotation = respInfo.trailerRot;
            RespawnLog();
            Time.timeScale = 1;
        }

        public void ShowPopup()
        {
            // Both conditions are needed: enough cash and an existing snapshot.
            if (DataContainer.instance.userCash >= rescuePrice && respInfo.canSpawn)
                callButton.interactable = true;
            else
                callButton.interactable = false;

            rescuePriceText.text = rescuePrice.ToString();
            rescuePopup.SetActive(true);
            // Keeps the game paused while the popup is open; CallBtnClick and CancelBtnClick set
            // the time scale back to 1.
            Time.timeScale = 0;
        }

        public void CallBtnClick()
        {
            rescuePopup.SetActive(false);
            // Cash is not checked again here; the check lives in ShowPopup, which disables the
            // button.
            DataContainer.instance.userCash -= rescuePrice;
            RespawnPlayer();
            Time.timeScale = 1;
        }

        public void CancelBtnClick()
        {
            rescuePopup.SetActive(false);
            Time.timeScale = 1;
        }

        public void singleton()
        {

            if (instance == null)
                instance = this;

            else
                DestroyImmediate(this.gameObject);

        }

        /// <summary>
        /// Shared checkpoint state, filled by AddPlayerPosintion and AddLog and read by
        /// RespawnPlayer and RespawnLog.
        /// </summary>
        public class RespawnInfo
        {
            public bool canSpawn;
            public Vector3 playerPos;
            public Quaternion playerRot;
            public Vector3 trailerPos;
            public Quaternion trailerRot;
            public List<LogsInfo> logsInfo = new List<LogsInfo>();

            public RespawnInfo(bool canSpawn, Vector3 playerPos, Quaternion playerRot, Vector3 trailerPos, Quaternion trailerRot, List<LogsInfo> logsInfo)
            {
                this.canSpawn = canSpawn;
                this.playerPos = playerPos;
                this.playerRot = playerRot;
                this.trailerPos = trailerPos;
                this.trailerRot = trailerRot;
                this.logsInfo = logsInfo;
            }

            /// <summary>
            /// Resets the snapshot so a rescue is impossible until a new one is taken. It also
            /// zeroes the velocity of the car and trailer, makes both kinematic, and deactivates
            /// the car.
            /// </summary>
            public void ClearInfo()
            {
                canSpawn = false;
                playerPos = Vector3.zero;
                playerRot = Quaternion.identity;
                trailerPos = Vector3.zero;
                trailerRot = Quaternion.identity;
                logsInfo.Clear();
                GameMaster.instance.playerCarGO.GetComponent<Rigidbody>().velocity = Vector3.zero;
                GameMaster.instance.trailer.GetComponent<Rigidbody>().velocity = Vector3.zero;
                GameMaster.instance.trailer.transform.localRotation = Quaternion.identity;
                GameMaster.instance.playerCarGO.GetComponent<Rigidbody>().isKinematic = true;
                GameMaster.instance.trailer.GetComponent<Rigidbody>().isKinematic = true;
                GameMaster.instance.playerCarGO.SetActive(false);
            }

            /// <summary>
            /// One cargo object and the pose it is restored to.
            /// </summary>
            public class LogsInfo
            {
                public GameObject logGO;
                public Vector3 logPos;
                public Quaternion logRot;

                public LogsInfo(GameObject logGO, Vector3 logPos, Quaternion logRot)
                {
                    this.logGO = logGO;
                    this.logPos = logPos;
                    this.logRot = logRot;
                }
            }
        }
    }
}
