/*
 * Runs every data container in its array through one lifecycle: Awake initializes them, OnEnable
 * loads them and OnDisable saves them, and Update forwards updateEditor to them every frame. Awake
 * comes before OnEnable, so each container is initialized before it loads. Because of
 * ExecuteInEditMode, Awake and Update also run in the editor, but the isPlaying checks keep
 * loading and saving to play mode.
 */
using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.GameData;
using Assets.Source.Utilities;
using System.Linq;
using UnityEngine;
using System;
using Assets.Source.Masters;

namespace Assets.Source.DataControl.Master
{
    [ExecuteInEditMode]
    public class DataMaster : MonoBehaviour
    {
        public static DataMaster instance;

        public BaseDataContainer[] dataContainers;

        public void Awake()
        {
            initializeContainers();
        }

        public void OnEnable()
        {
            if (Application.isPlaying)
                loadData();
        }

        public void OnDisable()
        {
            if (Application.isPlaying)
                saveData();
        }

        public void Update()
        {
            updateContainers();
        }

        private void initializeContainers()
        {
            // An empty array is only logged, and the calls below then do nothing.
            if (dataContainers.Length == 0)
            {
                Debug.LogError("Data containers array is null");
            }

            // Set before any container touches a file; it tells Mono to use its reflection-based
            // serializer.
            System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

            dataContainers.ToList().ForEach(c =>
            {
                c.initializeContainer();
            });
        }

        private void updateContainers()
        {
            dataContainers.ToList().ForEach(c =>
            {
                c.updateEditor();
            });
        }

        public void saveData()
        {
            dataContainers.ToList().ForEach(c =>
            {
                c.saveContainer();
            });
        }

        public void loadData()
        {
            dataContainers.ToList().ForEach(c =>
            {
                c.loadContainer();
            });
        }

        void OnApplicationQuit()
        {
            PlayerPrefs.SetString("fromGame", "false");
        }
    }
}
