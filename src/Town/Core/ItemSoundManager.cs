/*
 * Provides item sounds through a lazily created singleton that wraps the SoundPlayer on the same
 * object. For a scene, the custom sounds of all draggable items are gathered into one list without
 * repeats. That list replaces the sounds of a serialized SoundList, and then the list and the
 * player are reinitialized. Items added later append their sounds to the player's list at a
 * configured index. The play methods send a fixed or given sound name and a parent transform to
 * the player and return its sound id, which the stop, pitch and query methods take back.
 */
using DPCommon;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Handle play item sound through out the scene
    /// </summary>
    public class ItemSoundManager : MonoBehaviour, IInitializeable
    {
        private const string prefabPath = "Managers/ItemSoundManager";

        private static ItemSoundManager _instance;
        public static ItemSoundManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Loaded from this path, then given its SoundPlayer through Initialize before
                    // any other use.
                    ItemSoundManager prefab = ResourceManager.GetObject<ItemSoundManager>(prefabPath);
                    _instance = Instantiate(prefab);
                    _instance.Initialize();
                    // DontDestroyOnLoad only applies in play mode, so an instance created outside
                    // play mode is left as an ordinary object.
                    if (Application.isPlaying)
                        DontDestroyOnLoad(_instance);
                }

                return _instance;
            }
            
        }

        [SerializeField] private SoundList customItemSoundList;

        private SoundPlayer soundPlayer;

        private const string SOUND_GENERAL_PICKUP = "PickUpItem";
        private const string SOUND_GENERAL_DROP = "DropItem";
        private const string SOUND_GENERAL_DROP_BOUNCE = "DropItemBounce";
        private const string SOUND_GENERAL_FILL_DRINKABLE = "FillDrinkable";
        private const string SOUND_GENERAL_COOKING = "Cooking";
        private const string SOUND_GENERAL_Wrapping = "Wrapping";

        /// <summary>
        /// Position of customItemSoundList among the player's sound lists, used when items are
        /// added later.
        /// </summary>
        [SerializeField] private int customItemSoundListIndexInSoundPlayer = 1;

        public void Initialize()
        {
            soundPlayer = GetComponent<SoundPlayer>();
        }

        /// <summary>
        /// Build a collection of item sound for the current scene ( all the sound that belong to item in that scene )
        /// </summary>
        /// <param name="itemList"></param>
        public void InitializeSoundList(List<ItemDraggable> itemList)
        {
            // Rebuilt on each call, so the result holds only the sounds of the items passed in
            // this time.
            List<SoundInfo> customSoundList = new List<SoundInfo>();
            foreach(ItemDraggable item in itemList)
            {
                foreach (SoundInfo sound in item.CustomSounds())
                {
                    // Null entries are logged and skipped so one item with a missing sound doesn't
                    // block the rest.
                    if(sound == null)
                    {
                        Debug.LogError("Item " + item.name + " has a null assigned as custom sound!");
                        continue;
                    }
                    // Contains uses SoundInfo equality, so a sound shared by several items is kept
                    // once.
                    if(!customSoundList.Contains(sound))
                    {
                        customSoundList.Add(sound);
                    }
                }
            }

            // Replaces the list's sounds, then reinitializes it with its own pool size and
            // reinitializes the player; this needs Initialize to have set soundPlayer.
            customItemSoundList.sounds = customSoundList;
            customItemSoundList.Initialize(customItemSoundList.poolSize);
            soundPlayer.Initialize();
        }

        public void AddItemSoundsToList(ItemDraggable item)
        {
            foreach (SoundInfo sound in item.CustomSounds())
            {
                if (sound == null)
                {
                    Debug.LogError("Item " + item.name + " has a null assigned as custom sound!");
                    continue;
                }
                // Unlike InitializeSoundList, this does no duplicate check before adding.
                soundPlayer.AddSoundToSoundList(sound, customItemSoundListIndexInSoundPlayer);
            }
        }

        public int PlayGeneralWrapping(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_Wrapping, parent);
        }

        public int PlayGeneralPickUp(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_PICKUP, parent);
        }

        public int PlayGeneralDrop(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_DROP, parent);
        }

        public int PlayGeneralDropBounce(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_DROP_BOUNCE, parent);
        }

        public int PlayGeneralFillDrinkable(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_FILL_DRINKABLE, parent);
        }

        public int PlayGeneralCooking(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_COOKING, parent);
        }

        public int PlayCustomItemSound(string soundName, Transform parent, bool allowDuplicate = true)
        {
            // Returns -1 without playing when duplicates are not allowed and a sound with that
            // name is already playing.
            if (!allowDuplicate && IsSoundPlaying(soundName))
                return -1;

            return soundPlayer.Play(soundName, parent);
        }

        public void StopCustomItemSound(int id)
        {
            soundPlayer.Stop(id, 0.5f);
        }

        /// <summary>
        /// Checks one sound by the id a Play call returned.
        /// </summary>
        public bool IsSoundPlaying(int id)
        {
            return soundPlayer.IsSoundPlaying(id);
        }

        /// <summary>
        /// Checks by sound name rather than by the id of one playback.
        /// </summary>
        public bool IsSoundPlaying(string name)
        {
            return soundPlayer.IsSoundPlaying(name);
        }

        /// <summary>
        /// soundID is an id returned by one of the play methods.
        /// </summary>
        public void SetPitch(int soundID, float pitch)
        {
            soundPlayer.SetPitch(soundID, pitch);
        }
    }
}
