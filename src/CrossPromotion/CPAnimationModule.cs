using System;
using System.Collections.Generic;
using DRATEREX.Base;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// Scipt to play and animate a module
    /// </summary>
    public class CPAnimationModule : MonoBehaviour
    {
        /// <summary>
        /// This enum is been send from a module via the animation manager to play the right animation in module
        /// </summary>
        enum CPAnimationType
        {
            /// <summary>
            /// These member names are matched against the animator controller names in GetAnimator,
            /// ignoring case. Renaming a member or a controller breaks that match.
            /// </summary>
            None,
            CPNews_AC,
            CPPromo_AC,
            CPAboutUs_AC,
        }

        /// <summary>
        /// The animator type, set in the module's scene
        /// </summary>
        [SerializeField]
        private CPAnimationType animatorType;

        /// <summary>
        /// All animators in module, normally just one
        /// </summary>
        [SerializeField]
        private List<Animator> animatorsList = new List<Animator>();

        /// <summary>
        /// This return the needed animator, needed for the cheeky animation
        /// </summary>
        /// <returns></returns>
        public Animator GetAnimator()
        {
            // This is returned when no controller name matches animatorType.
            Animator animator = new Animator();

            //if the animation is needed we get it by checking all animations if the name fits the right animation
            foreach (Animator anim in animatorsList)
            {
                // The comparison ignores case, so a controller named "cpnews_ac" matches
                // CPNews_AC.
                if (anim.runtimeAnimatorController.name.ToLower() == animatorType.ToString().ToLower())
                {
                    return anim;
                }
            }

            return animator;
        }

        /// <summary>
        /// Plays the animation if the module is allowed to be shown
        /// </summary>
        /// <param name="cpAnimationToPlay"></param>
        public void PlayAnimation(CPAnimations cpAnimationToPlay)
        {
            // This refreshes canBeShow before it is read below.
            GetComponent<CPModule>().CheckIfModuleCanBeShow();

            if (GetComponent<CPModule>() != null && GetComponent<CPModule>().canBeShow)
            {
                foreach (Animator anim in animatorsList)
                {
                    // Inactive or disabled animators are skipped.
                    if (anim.isActiveAndEnabled)
                    {
                        // The state name is the CPAnimations member name, so each animator needs a
                        // state with exactly that name.
                        anim.Play(cpAnimationToPlay.ToString());
                    }
                }
            }
        }
    }

}
