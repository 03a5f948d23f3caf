using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// This manages the animation for the cross promotion
    /// </summary>
    public class CPAnimationManager : MonoBehaviour
    {
        //the references to the animation modules
        [SerializeField]private List<CPAnimationModule> animationModules = new List<CPAnimationModule>();

        //Getter for animation modules
        public List<CPAnimationModule> AnimationModules
        {
            get { return animationModules; }
        }

        /// <summary>
        /// Check if the animation is allowed to be played 
        /// </summary>
        /// <param name="animationToPlay"></param>
        /// <returns></returns>
        public IEnumerator CheckIfAnimationCanBePlayed(CPAnimations animationToPlay)
        {
            //wait until all module are loaded
            while (!CPManager.IsAllModuleLoaded())
            {
                // This waits until CPManager has initialized and registered every module.
                yield return null;
            }

            //play the animation for about us and the promo module
            foreach (CPAnimationModule module in animationModules)
            {
                // About-us and promo start before the images finish loading.
                if (module.GetComponent<CPAboutUsManager>() != null || module.GetComponent<CPPromoManager>() != null)
                {
                    module.PlayAnimation(animationToPlay);
                }
            }

            //wait until everything is loaded, including the images
            while (!CPManager.CanAnimatedIn())
            {
                // This also keeps waiting while the cross promotion is hidden by settings, because
                // CanAnimatedIn requires the Show status.
                yield return null;

            }
            
            //after all play the animation for the rest from the current animationToPlay
            foreach (CPAnimationModule module in animationModules)
            {
                // About-us and promo already played theirs in the first pass.
                if (module.GetComponent<CPAboutUsManager>() == null && module.GetComponent<CPPromoManager>() == null)
                {
                    module.PlayAnimation(animationToPlay);
                }
            }
        }
        
        /// <summary>
        /// Force the animation without waiting in login module, since the ShowHideCrossPromotionMethod will not work while we
        /// are in the login module
        /// </summary>
        /// <param name="animationToPlay"></param>
        public  void ForceCheckIfAnimationCanBePlayed(CPAnimations animationToPlay)
        {
            foreach (CPAnimationModule module in animationModules)
            {
                // This plays at once without waiting for modules or images. About-us is left out.
                if (module.GetComponent<CPAboutUsManager>() == null)//not applicable in login settings
                {
                    module.PlayAnimation(animationToPlay);
                }
            }
        }
        
      

    }

}
