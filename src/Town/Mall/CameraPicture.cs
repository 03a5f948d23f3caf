/*
 * Shows a picture decoded from encoded image bytes as a sprite on a draggable item, optionally
 * revealing it with an overlay whose Y scale shrinks to zero. The bytes are kept, so GetSaveData
 * can return them and ApplySaveData can show them again at once with no effect. A new print or a
 * Reset destroys the texture and sprite made by the last print first, so only one such pair exists
 * at a time. Outside play mode with saveDefaultPicture set, the save data instead holds a PNG
 * encoding of the sprite assigned in the scene.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class CameraPicture : ItemDraggable
    {
        [SerializeField] private SpriteRenderer pictureSprite;
        [SerializeField] private SpriteRenderer printEffectSprite;
        [SerializeField] private bool saveDefaultPicture;
        /// <summary>
        /// Non-null only after a print, so it marks that the current sprite and texture were
        /// created here; it guards the Destroy calls so a sprite assigned in the scene is not
        /// destroyed.
        /// </summary>
        private byte[] picture;

        private Tween printTween;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (printTween != null)
            {
                // Passing true completes the tween before killing it, so its OnComplete still runs
                // and the overlay ends hidden.
                printTween.Kill(true);
            }
        }

        public void Print(byte[] bytes, float printSpeed = 0)
        {
            SetSpriteFromBytes(bytes);
            
            if (printSpeed > 0)
            {
                // printSpeed is a duration in seconds, not a rate: 2 gives a two-second shrink of
                // the overlay's Y scale to 0. Zero or a negative value hides the overlay at once.
                printTween = printEffectSprite.transform.DOScaleY(0, printSpeed).OnComplete(DisablePrintEffect);
            }
            else
            {
                DisablePrintEffect();
            }
        }

        private void DisablePrintEffect()
        {
            printTween = null;
            // Scale zero plus disabling hides the overlay the same way whether it got here from
            // the tween or directly.
            printEffectSprite.transform.localScale = Vector3.zero;
            printEffectSprite.enabled = false;
        }

        private void SetSpriteFromBytes(byte[] bytes)
        {
            // The texture and sprite of an earlier print are released before new ones replace
            // them.
            if (picture != null)
            {
                Destroy(pictureSprite.sprite.texture);
                Destroy(pictureSprite.sprite);
            }
            picture = bytes;

            // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded image,
            // so a 256x128 PNG gives a rect of 0,0,256,128 below.
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(bytes);

            // The pivot (0.5, 0) is bottom centre, so the picture sits on its base.
            pictureSprite.sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.0f));
        }

        public override void Reset()
        {
            base.Reset();
            
            if (picture != null)
            {
                Destroy(pictureSprite.sprite.texture);
                Destroy(pictureSprite.sprite);
            }
            picture = null;
            pictureSprite.sprite = null;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            CameraPictureSaveData saveData = data as CameraPictureSaveData;
            if (saveData != null)
            {
                if (saveData.picture != null)
                {
                    Print(saveData.picture, 0);
                }
            }
        }

        public override SaveData GetSaveData()
        {
            CameraPictureSaveData saveData = new CameraPictureSaveData((ItemSaveData)base.GetSaveData());

            // Only in the editor, when the default picture is to be stored, is the scene's sprite
            // encoded; at runtime the bytes of the last print, or null, are saved.
            if (!Application.isPlaying && saveDefaultPicture)
            {
                saveData.picture = pictureSprite.sprite.texture.EncodeToPNG();
            }
            else
            {
                saveData.picture = picture;
            }

            return saveData;
        }
    }
}
