/*
 * Copies the news page fields of CPDataManager.Data into the news canvas: background and pop-up
 * sprites, speech-bubble text, pop-up text and pop-up visibility. Sprites and bubble text are
 * applied only once CPDataManager.ImagesHasBeenLoaded is true. Pop-up text and visibility are
 * applied on every call, so calling again after the images load fills in the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.CrossPromotion.Data;

namespace DRATEREX.CrossPromotion
{
    public class CPNewsDataManager : MonoBehaviour
    {
        [SerializeField]
        private Image newsBGImage;
        [SerializeField]
        private Image newsPopUpImage;
        [SerializeField]
        private Text bubbleSpeechText;
        [SerializeField]
        private GameObject bubbleSpeechObjectToHide;
        [SerializeField]
        private GameObject popUpObjectToHide;
        [SerializeField]
        private Text popUpText;

		public void FillUIWithBackendData ()
        {
            if (CPDataManager.ImagesHasBeenLoaded)
            {
                newsBGImage.sprite = CPDataManager.Data.newsPage.newsPageSprite;
                bubbleSpeechText.text = CPDataManager.Data.newsPage.buttonText;
                // An empty or null button text hides the whole speech bubble. Nothing in this
                // class shows it again on a later call.
                if (bubbleSpeechText.text == string.Empty || bubbleSpeechText.text == null)
                    bubbleSpeechObjectToHide.SetActive(false);

                // A null pop-up sprite leaves the image's current sprite in place.
                if (CPDataManager.Data.newsPage.popUpMsg.imageSprite != null)
                    newsPopUpImage.sprite = CPDataManager.Data.newsPage.popUpMsg.imageSprite;
            }

            popUpText.text = CPDataManager.Data.newsPage.popUpMsg.text;

            ShowHidePopUp(CPDataManager.Data.newsPage.popUpMsg.hide);
        }

        /// <summary>
        /// True deactivates the pop-up object and false activates it.
        /// </summary>
        public void ShowHidePopUp(bool isPopUpHide)
        {
            if (isPopUpHide)
                popUpObjectToHide.SetActive(false);
            else
                popUpObjectToHide.SetActive(true);
        }
	}
}
