/*
 * Plays the game's looping music, level-result clips and one-shot sound effects through
 * AudioSource components it adds to the main camera. RecreateSources builds the four sources the
 * other methods rely on, so it has to run before ButtonClick, GearShift, the result methods or
 * PLayLevelBG. It then starts menu or level music based on GameMaster's current state. Music loops
 * on BGSource while effects fire as one-shots on their own sources, so an effect plays over the
 * music instead of replacing it. Awake sets the static instance, and singleton() destroys its own
 * GameObject when instance is already set.
 */
using Assets.Source.Masters;
using UnityEngine;
using Assets.Source.Utilities;

namespace Assets.Source.Audio
{
    public class AudioMaster : MonoBehaviour, ISingleton
    {
        public static AudioMaster instance;

        [Header("Audio Clips")]
        public AudioClip menuBGClip;
        public AudioClip levelBGClip;
        public AudioClip levelCompleteClip;
        public AudioClip levelFailedClip;
        public AudioClip buttonClickClip;
        public AudioClip gearShiftClip;

        [Header("Bases Audios")]
        public AudioSource[] basesAudios;
        [HideInInspector]
        public AudioSource BGSource;
        [HideInInspector]
        public AudioSource levelResultSource;
        [HideInInspector]
        public AudioSource buttonClickSource;
        [HideInInspector]
        public AudioSource gearShiftSource;

        private Camera mainCamera;

        [Header("Audio Settings")]
        public float musicVolume = 0.6f;

        public void RecreateSources()
        {
            mainCamera = Camera.main;
            // Removes every AudioSource on the camera and its children, including sources added by
            // an earlier call, so repeated calls do not pile up sources; Destroy takes effect at
            // the end of the frame.
            foreach (AudioSource _source in mainCamera.GetComponentsInChildren<AudioSource>())
                Destroy(_source);

            buttonClickSource = mainCamera.gameObject.AddComponent<AudioSource>();

            BGSource = mainCamera.gameObject.AddComponent<AudioSource>();
            BGSource.volume = musicVolume;
            levelResultSource = mainCamera.gameObject.AddComponent<AudioSource>();

            gearShiftSource = mainCamera.gameObject.AddComponent<AudioSource>();

            // Menu music plays for the tutorial, the levels menu and the enum's default value;
            // every other state gets level music.
            if ((GameMaster.instance.gameState == GameMaster.GameState.GameTutorial) ||
                (GameMaster.instance.gameState == GameMaster.GameState.LevelsMenu) ||
                (GameMaster.instance.gameState == default(GameMaster.GameState)))
                PLayMenuBG();
            else
                PLayLevelBG();
        }

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Loops whatever clip it is given; in the shown calls it is only ever passed BGSource.
        /// </summary>
        private void CreateAndPlay(AudioSource audioSource, AudioClip audioClip)
        {
            if (audioSource != BGSource)
                audioSource.playOnAwake = false;
            audioSource.playOnAwake = false;
            audioSource.clip = audioClip;
            audioSource.loop = true;
            audioSource.Play();
        }

        /// <summary>
        /// Destroys the given source if it exists, adds a new AudioSource to the main camera and
        /// fires the clip once on that new source.
        /// </summary>
        private void CreateAndPlayOnce(AudioSource audioSource, AudioClip audioClip)
        {
            if (audioSource)
                Destroy(audioSource);
            audioSource = mainCamera.gameObject.AddComponent<AudioSource>();
            audioSource.PlayOneShot(audioClip);
        }

        public void PLayMenuBG()
        {
            // With no BGSource yet, RecreateSources builds all the sources and may start level
            // music; the CreateAndPlay call after it then restarts BGSource with the menu clip.
            if (BGSource)
            {
                if (BGSource.isPlaying)
                    BGSource.Stop();
                CreateAndPlay(BGSource, menuBGClip);
            }
            else
            {
                RecreateSources();
                CreateAndPlay(BGSource, menuBGClip);
            }
        }

        public void PLayLevelBG()
        {
            // Unlike PLayMenuBG, this does not create BGSource when it is missing, so
            // RecreateSources must already have run.
            if (BGSource.isPlaying)
                BGSource.Stop();
            CreateAndPlay(BGSource, levelBGClip);
        }

        public void ButtonClick()
        {
            // PlayOneShot lets rapid clicks overlap on the same source rather than cutting each
            // other off.
            buttonClickSource.PlayOneShot(buttonClickClip);
        }

        public void GearShift()
        {
            gearShiftSource.PlayOneShot(gearShiftClip);
        }

        public void PlayLevelComplete()
        {
            // Both result clips share one source, so starting either one cuts off the other.
            levelResultSource.clip = levelCompleteClip;
            levelResultSource.Play();
        }

        public void PlayLevelFailed()
        {
            levelResultSource.clip = levelFailedClip;
            levelResultSource.Play();
        }

        public void StopPlaying()
        {
            // The click and gear-shift sources are not stopped, so any one-shots already playing
            // on them run to the end.
            BGSource.Stop();
            levelResultSource.Stop();
        }

        public void singleton()
        {

            if (instance == null)
                instance = this;

            else
                DestroyImmediate(this.gameObject);

        }
    }
}
