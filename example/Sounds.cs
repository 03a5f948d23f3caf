// The host's sound assets: clips are engine assets, made here as blank clips of a length.
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using UnityEngine;

namespace Example {
    public static class Sounds {
        /// <summary>The sounds that the scenes' scripts play by name.</summary>
        public static readonly string[] SceneSoundNames = {
            "General_Door_Open", "General_Door_Close", "General_Door_Revolve", "Item_Gift_Wrap_Wrapping", "TakeAway"
        };

        /// <summary>A sound list on the object with the named sounds, a second long each.</summary>
        public static SoundList AddList(GameObject go, IEnumerable<string> names, int poolSize = 4) =>
            Assets.SoundListOn(go, poolSize, names.Select(name => Assets.Sound(name, 1f)).ToArray());
    }
}
