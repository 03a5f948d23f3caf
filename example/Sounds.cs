// The host's sound assets: clips are engine assets, made here as blank clips of a length.
using System.Collections.Generic;
using DPCommon;
using UnityEngine;

namespace Example {
    public static class Sounds {
        /// <summary>The sounds that the scenes' scripts play by name.</summary>
        public static readonly string[] SceneSoundNames = {
            "General_Door_Open", "General_Door_Close", "General_Door_Revolve", "Item_Gift_Wrap_Wrapping", "TakeAway"
        };

        public static SoundInfo Info(string name, float length = 1f, bool loop = false) {
            SoundInfo info = ScriptableObject.CreateInstance<SoundInfo>();
            info.name = name;
            info.clip = new AudioClip(name, length);
            info.loop = loop;
            return info;
        }

        /// <summary>A sound list on the object with the named sounds.</summary>
        public static SoundList AddList(GameObject go, IEnumerable<string> names, int poolSize = 4) {
            List<SoundInfo> sounds = new List<SoundInfo>();
            foreach (string name in names) sounds.Add(Info(name));
            return Kit.Add<SoundList>(go, ("sounds", sounds), ("poolSize", poolSize));
        }
    }
}
