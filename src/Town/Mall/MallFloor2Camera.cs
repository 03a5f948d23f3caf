/*
 * Takes a snapshot on request and sends it to the printer as PNG bytes. TakePicture enables the
 * picture camera and sets a flag. After this object's camera next renders, OnPostRender reads the
 * pixels into a texture sized to the capture render texture, encodes them and passes them to
 * Print, but only if the printer can print.
 */
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2Camera : MonoBehaviour
    {
        [SerializeField]
        private RenderTexture screenCapture = null;
        [SerializeField]
        private MallFloor2PrinterArea printer = null;
        [SerializeField]
        private Core.EffectController effect = null;

        [SerializeField]
        private Camera pictureCamera = null;

        bool takePic = false;

        Texture2D cameraTex;

        private void Awake()
        {
            cameraTex = new Texture2D(screenCapture.width, screenCapture.height);
            cameraTex.name = "TakePicture";
        }

        public void TakePicture()
        {
            pictureCamera.enabled = true;
            takePic = true;
            effect.Play ();
            Core.LocalSceneManager.Instance.SoundPlayer.Play("Item_Picture_Snapshot", transform);
        }

        void OnPostRender()
        {
            if (takePic)
            {
                if (printer.CanPrint() )
                {
                    // ReadPixels copies from the active render target into the texture, starting
                    // at its bottom-left corner.
                    cameraTex.ReadPixels( new Rect( 0, 0, cameraTex.width, cameraTex.height ), 0, 0 );
                    cameraTex.Apply();
                    byte[] bytes = cameraTex.EncodeToPNG();

                    printer.Print( bytes );
                }
                
                // Cleared whether or not anything printed, so each request yields at most one
                // picture.
                takePic = false;
            }
        }
    }
}
