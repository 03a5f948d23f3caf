using DRATEREX.Base;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// This is the interface for each game, so we can access the right methods from their project,
    /// the other stuff is done by referencing the right prefab in the editor
    /// </summary>
   public class CPController
    {
        //our current task for the cross promotion
        private static DPBaseTask CurrentTask;
        
        /// <summary>
        /// Animate the cross promotion in
        /// </summary>
        public static void AnimateCrossPromotionIn()
        {
            //only for extra security
            if (CPManager.instance != null)
            {
                //we set our prefab as on the steps to show, so no other can been shown
                CPLoader.SetIsModuleOnScreen = false;
                // Only the latest task is kept: a new call stops the previous one first.
                Disposal();
                CurrentTask =  new DPBaseTask(CPManager.CPAnimationManager().CheckIfAnimationCanBePlayed(CPAnimations.AnimateIn),true);
            }
        }
        
        /// <summary>
        /// Animate the cross promotion out, this may be blocked if a module is on screen
        /// </summary>
        public static void AnimateCrossPromotionOut()
        {
            //only for extra security
            if (CPManager.instance != null)
            {
                //we set our prefab as not on the steps to show, so the others can animate in
                CPLoader.SetIsModuleOnScreen = true;
                
                // Animating out sets the flag true and animating in sets it false.
                // IsModuleOnScreen returns this flag.
                Disposal();
                CurrentTask =  new DPBaseTask(CPManager.CPAnimationManager().CheckIfAnimationCanBePlayed(CPAnimations.AnimateOut),true);
                
            }
        }

        /// <summary>
        /// Show cross promotion without animations, instantly on screen
        /// Can be needed if we show CP after we stop that we are on the main screen
        /// </summary>
        public static void ShowCrossPromotionInstant()
        {
            //only for extra security
            if (CPManager.instance != null)
            {
                //we set our prefab as on the steps to show, so no other can be shown
                CPLoader.SetIsModuleOnScreen = false;
                // Show and Hide go through the same waiting coroutine as AnimateIn, so they still
                // wait for modules and images.
                Disposal();
                CurrentTask =  new DPBaseTask(CPManager.CPAnimationManager().CheckIfAnimationCanBePlayed(CPAnimations.Show),true);
            }
        }

        /// <summary>
        /// Hide cross promotion without animations, instantly on screen
        /// Can be needed if we show CP after we stop that we are on the main screen
        /// </summary>
        public static void HideCrossPromotionInstant()
        {
            //only for extra security
            if (CPManager.instance != null)
            {
                //we set our prefab as not on the steps to show, so the others can animate in
                CPLoader.SetIsModuleOnScreen = true;
                // This replaces CurrentTask just like the other three methods.
                Disposal();
                CurrentTask =  new DPBaseTask(CPManager.CPAnimationManager().CheckIfAnimationCanBePlayed(CPAnimations.Hide),true);
                
            }
        }

        /// <summary>
        /// Our Cleanup method, we can dispose the crossPromotion before we have it fully animated in
        /// to assure that all coroutines are stopped
        /// </summary>
        public static void Disposal()
        {
            // This stays null until one of the four methods has run.
            if (CurrentTask != null)
            {
                CurrentTask.Stop();
            }
        }
    }
}
