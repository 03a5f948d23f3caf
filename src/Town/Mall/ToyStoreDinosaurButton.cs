/*
 * On touch, flashes the pressed image and plays the button sound. After 0.1 s it restores the
 * unpressed image and releases the touch lock.
 */
namespace DRATEREX.Town.Mall
{
    using DRATEREX.Town.Core;
    using SVGImporter;
    using UnityEngine;
    public class ToyStoreDinosaurButton : ToyStoreDinosaurController
    {
        [SerializeField]
        private SVGRenderer onSVG;

        [SerializeField]
        private SVGRenderer offSVG;

        protected override void DoInitialize()
        {
            base.DoInitialize();
            // Starting in the unpressed state also clears the touch lock.
            Reset();
        }
        protected override void OnTouchAnimation()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_Button", transform);
            onSVG.enabled = true;
            offSVG.enabled = false;

            Invoke("Reset", 0.1f);
        }

        private void Reset()
        {
            onSVG.enabled = false;
            offSVG.enabled = true;
            OnTouchAnimationFinish();
        }
    }
}
