/*
 * Copies the promo page fields of CPDataManager.Data into the promo canvas. Sprites are set only
 * after CPDataManager.ImagesHasBeenLoaded is true. Unlike the news page, a null pop-up sprite is
 * assigned as well. Pop-up text and its hide flag are applied on every call.
 */
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.CrossPromotion.Data;

namespace DRATEREX.CrossPromotion
{
    public class CPPromoDataManager : MonoBehaviour
    {
        [SerializeField]
        private Image promoBGImage;
        [SerializeField]
        private Image promoPopUpImage;
        [SerializeField]
        private GameObject popUpObjectToHide;
        [SerializeField]
        private Text popUpText;

		public void FillUIWithBackendData ()
        {
            if (CPDataManager.ImagesHasBeenLoaded)
            {
                promoBGImage.sprite = CPDataManager.Data.promoPage.promoSprite;
                promoPopUpImage.sprite = CPDataManager.Data.promoPage.popUpMsg.imageSprite;
            }
            popUpText.text = CPDataManager.Data.promoPage.popUpMsg.text;
            ShowHidePopUp(CPDataManager.Data.promoPage.popUpMsg.hide);

        }

        /// <summary>
        /// True hides the pop-up, false shows it, as in CPNewsDataManager.
        /// </summary>
        public void ShowHidePopUp(bool isPopUpHide)
        {
            popUpObjectToHide.SetActive(!isPopUpHide);
        }
	}
}
