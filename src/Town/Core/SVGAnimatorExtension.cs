using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A frame animator with named animations: playing one by name shows its frames from the start.
    /// </summary>
    public class SVGAnimatorExtension : StreetSVGAnimator
    {
        [Serializable]
        public struct NamedAnimation
        {
            public string name;
            public SVGAsset[] frames;
        }

        [SerializeField]
        private List<NamedAnimation> animations = new List<NamedAnimation>();

        public void Play(string animationName)
        {
            NamedAnimation named = animations.Find(a => a.name == animationName);
            if (named.frames == null) {
                Debug.LogWarning("SVGAnimatorExtension: no animation named " + animationName + " on " + name);
                return;
            }
            frames = named.frames;
            Restart();
        }
    }
}
