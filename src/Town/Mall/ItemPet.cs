/*
 * Drives a draggable pet item that reacts to being dragged, brushed, fed, wrapped and put to
 * sleep, with the reactions shown through its PetVisual. ApplySaveData sets the pet type and then
 * fills a pool of poop items of that type. Eating through the mouth area schedules Poop two
 * seconds later. Poop takes an item from that pool, or fetches a new one once the pool runs out,
 * and drops it at the poop hole. Drag and brush sounds are chosen by pet family, and the pitch is
 * chosen per dog type. A new sound is started only when the last sound id is no longer playing.
 * Reset returns the pooled poops and unsubscribes from the mouth area.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPet : ItemDraggable
    {
        [SerializeField]
        private PetVisual petVisual;

        [SerializeField]
        private Transform poopHole;

        [SerializeField]
        private ActionAreaPetMouth petMouth;

        [Header("Sounds for PETS")]
        [SerializeField]
        private SoundInfo BirdOnDragSound;
        [SerializeField]
        private SoundInfo CatOnDragSound;
        [SerializeField]
        private SoundInfo LizzardOnDragSound;
        [SerializeField]
        private SoundInfo DogOnDragSound;
        [SerializeField]
        private SoundInfo HamsterOnDragSound;

        private const string _catOnDragSound = "Pet_Cat_Meow";
        private const string _birdOnDragSound = "Pet_Bird_Chirp";
        private const string _dogOnDragSound = "Pet_Dog_Bark";
        private const string _hamsterOnDragSound = "Pet_Gerbil_Squeak";
        private const string _lizzardOnDragSound = "Pet_Lizard_Slurp";

        /// <summary>
        /// Item id requested from ItemDraggablePoolManager for every poop this pet makes.
        /// </summary>
        private const int poopItemId = 20502;
        private const int poopPoolSize = 10;

        /// <summary>
        /// Null until ApplySaveData builds it. It shrinks by one with each Poop call until it is
        /// empty.
        /// </summary>
        private List<ItemPetPoop> poopPool;
        /// <summary>
        /// Id of the last drag or brush sound. It is checked so that a sound still playing is not
        /// started again.
        /// </summary>
        private int soundID;

        public PetVisual PetVisual => petVisual;

        public override void Initialize()
        {
            base.Initialize();

            // Initialize can run outside play mode, where the visuals, mouth and effect hooks are
            // not wired.
            if (Application.isPlaying)
            {
                petVisual.Initialize();

                // Removing before adding keeps repeated Initialize calls from subscribing twice.
                petMouth.OnPetAte -= OnPetAte;
                petMouth.OnPetAte += OnPetAte;

                effectManager.OnWrapEffectToggled -= OnPetWrapped;
                effectManager.OnWrapEffectToggled += OnPetWrapped;
            }
        }

        /// <summary>
        /// Reset undoes ApplySaveData and Initialize: pooled poops go back to the manager, the
        /// mouth event is dropped, and the pet is woken with a normal face.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            if (poopPool != null)
            {
                foreach (ItemPetPoop item in poopPool)
                {
                    // Pooled poop goes back to the manager. ApplySaveData builds the pool again.
                    ItemDraggablePoolManager.Instance.ReturnItem(item);
                }
            }

            petMouth.OnPetAte -= OnPetAte;

            poopPool = null;

            petVisual.ToggleSleep(false);
            PetVisual.SetFace(ItemPetFaceType.Normal);
        }

        /// <summary>
        /// Requires the pet type to be set already, since each poop copies it. ApplySaveData sets
        /// the type first.
        /// </summary>
        private void InitializePool()
        {
            poopPool = new List<ItemPetPoop>();

            for (int i = 0; i < poopPoolSize; i++)
            {
                ItemPetPoop poop = ItemDraggablePoolManager.Instance.GetItem(poopItemId) as ItemPetPoop;
                poop.Initialize();
                poop.SetPoopType(petVisual.GetPetType());
                poopPool.Add(poop);
            }
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            // The pet sleeps only in an area whose pose is Sleep, and only while the pet itself is
            // not wrapped. The sleep particle shows only when the parent item is not wrapped. For
            // example, a pet placed in a wrapped bed sleeps with no particle.
            if (area.AnimalPose == AnimalLimpManager.AnimalPose.Sleep && !effectManager.IsWrapped)
            {
                if (Parent is ItemDraggable)
                {
                    petVisual.ToggleParticle(!(Parent as ItemDraggable).IsWrapped());
                }
              
                petVisual.ToggleSleep(true);
            }
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            // A wrapped pet gets no reaction. Otherwise the pet wakes, shows a happy face that
            // returns to Normal after 1 s, and makes its family sound.
            if (!IsWrapped())
            {
                petVisual.ToggleSleep(false);
                petVisual.SetFace(ItemPetFaceType.Happy, 1f);

                if (!ItemSoundManager.Instance.IsSoundPlaying(soundID))
                {
                    soundID = ItemSoundManager.Instance.PlayCustomItemSound(GetSoundName(), transform, true);
                    ItemSoundManager.Instance.SetPitch(soundID, GetSoundPitch());
                }
            }
        }

        private void OnPetAte()
        {
            // The pet poops two seconds after each meal.
            InvokeHelper.Invoke(Poop, 2f);
        }

        /// <summary>
        /// Both wrapping and unwrapping wake the pet and reset its face to Normal.
        /// </summary>
        private void OnPetWrapped(bool isWrapped, bool bySaveData)
        {
            petVisual.ToggleSleep(false);
            petVisual.SetFace(ItemPetFaceType.Normal);
        }

        public void Poop()
        {
            ItemPetPoop poop;
            // The pool is used first. When it is empty or not built yet, a fresh poop is fetched
            // and set up the same way, and it is not added to the pool.
            if (poopPool != null && poopPool.Count > 0)
            {
                poop = poopPool[0];
                poopPool.Remove(poop);
            }
            else
            {
                poop = ItemDraggablePoolManager.Instance.GetItem(poopItemId) as ItemPetPoop;
                poop.Initialize();
                poop.SetPoopType(petVisual.GetPetType());
            }

            poop.transform.position = poopHole.position;
            poop.ToggleObject(ObjectState.Active);
            poop.gameObject.SetActive(true);

            // The drop target is the lower of the poop hole and the parent. For example, with the
            // hole at y 3 and the parent at y 1, the poop is dropped at y 1.
            Vector3 poopLocation = poopHole.position;
            if (Parent != null)
            {
                Vector3 parentPosition = Parent.transform.position;
                if (parentPosition.y < poopLocation.y)
                {
                    poopLocation.y = Parent.transform.position.y;
                }
            }

            poop.TryToAttach(null, (Vector2)poopLocation);
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            // The data must be a PetSaveData so that the pet type can be read.
            PetSaveData petData = data as PetSaveData;
            petVisual.SetAnimalType(petData.petType);

            // The pool is built after the type is set, so every pooled poop matches this pet.
            InitializePool();
        }

        public override SaveData GetSaveData()
        {
            // Wraps the base item data and adds the current pet type.
            PetSaveData petData = new PetSaveData(base.GetSaveData() as ItemSaveData);
            petData.petType = petVisual.GetPetType();
            return petData;
        }

        public void Brush()
        {
            petVisual.SetFace(ItemPetFaceType.Happy, 1f);
            // Cats purr when brushed instead of meowing.
            string sound = IsCat() ? "Pet_Cat_Pur" : GetSoundName();
            if (!ItemSoundManager.Instance.IsSoundPlaying(soundID))
            {
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(sound, transform, true);
                ItemSoundManager.Instance.SetPitch(soundID, GetSoundPitch());
            }
        }

        /// <summary>
        /// Maps each pet type family to one clip name. A type outside these families yields an
        /// empty string.
        /// </summary>
        private string GetSoundName()
        {
            if (petVisual.GetPetType() == ItemPetType.Bird01
                || petVisual.GetPetType() == ItemPetType.Bird02
                || petVisual.GetPetType() == ItemPetType.Bird03)
            {
                return _birdOnDragSound;
            }

            if (petVisual.GetPetType() == ItemPetType.Cat01
                || petVisual.GetPetType() == ItemPetType.Cat02
                || petVisual.GetPetType() == ItemPetType.Cat03
                || petVisual.GetPetType() == ItemPetType.Cat04)
            {
                return _catOnDragSound;
            }

            if (petVisual.GetPetType() == ItemPetType.Dog01
                || petVisual.GetPetType() == ItemPetType.Dog02
                || petVisual.GetPetType() == ItemPetType.Dog03
                || petVisual.GetPetType() == ItemPetType.Dog04)
            {
                return _dogOnDragSound;
            }

            if (petVisual.GetPetType() == ItemPetType.Lizard01
                || petVisual.GetPetType() == ItemPetType.Lizard02)
            {
                return _lizzardOnDragSound;
            }

            if (petVisual.GetPetType() == ItemPetType.Hamster01
                || petVisual.GetPetType() == ItemPetType.Hamster02)
            {
                return _hamsterOnDragSound;
            }

            return string.Empty;
        }

        private float GetSoundPitch()
        {
            // Dog02 plays at pitch 2.0 and Dog01 at 0.65. Every other type plays at 1.0.
            return petVisual.GetPetType() == ItemPetType.Dog02 ? 2.0f : petVisual.GetPetType() == ItemPetType.Dog01 ? 0.65f : 1.0f;
        }

        private bool IsCat()
        {
            var petType = petVisual.GetPetType();
            return petType == ItemPetType.Cat01 || petType == ItemPetType.Cat02 ||
                   petType == ItemPetType.Cat03 || petType == ItemPetType.Cat04;
        }
    }
}
