/*
 * Plays layered instrument music through a lazily created singleton that persists across scenes.
 * When the first instrument is added and no tracks are running, all eight instrument tracks start
 * together muted, so they stay in sync. Adding an instrument then unmutes the track for its type.
 * Removing the last instrument of a type mutes that track, and removing the last instrument of any
 * type stops all tracks and clears their ids. Start and stop raise events so other code can react.
 */
using DPCommon;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class InstrumentMusicPlayer : MonoBehaviour {

        private static InstrumentMusicPlayer _instance = null;

        public static InstrumentMusicPlayer Instance
        {
            get
            {
                // Created on first access from the prefab loaded by this name, then initialized
                // and kept across scene loads.
                if (_instance == null)
                {
                    InstrumentMusicPlayer prefab = ResourceManager.GetObject<InstrumentMusicPlayer>("InstrumentMusicPlayer");
                    _instance = Instantiate(prefab);
                    _instance.Initialize();
                    DontDestroyOnLoad(_instance);
                }

                return _instance;
            }
        }

        public Action OnInstrumentMusicStart;
        public Action OnInstrumentMusicStop;

        private const string SOUND_INSTRUMENT_VIOLIN = "BGM_Violin";
        private const string SOUND_INSTRUMENT_PIANO = "BGM_Piano";
        private const string SOUND_INSTRUMENT_BONGO = "BGM_Bongo";
        private const string SOUND_INSTRUMENT_CELLO = "BGM_Cello";
        private const string SOUND_INSTRUMENT_GLOCKENSPIEL = "BGM_Glockenspiel";
        private const string SOUND_INSTRUMENT_GUITAR = "BGM_Guitar";
        private const string SOUND_INSTRUMENT_TRUMPT = "BGM_Trumpet";
        private const string SOUND_INSTRUMENT_GOLDENVIOLIN = "BGM_GoldenViolin";
        /// <summary>
        /// Static, so it outlives the instance. It holds one entry per added instrument, so two
        /// instruments of one type add that type twice.
        /// </summary>
        private static List<InstrumentType> activeInstruments = new List<InstrumentType>();
        private SoundPlayer soundPlayer;
        /// <summary>
        /// Maps each track name to the id returned by SoundPlayer.Play; an empty dictionary means
        /// no tracks are running.
        /// </summary>
        private Dictionary<string, int> instrumentSoundDictionary = new Dictionary<string, int>();

        void Initialize()
        {
            soundPlayer = GetComponent<SoundPlayer>();
        }

        public void AddInstrument(IInstrument instrument)
        {
            // Only the first instrument of a type starts the tracks and unmutes its own; later
            // ones of the same type only add to the count.
            if(!activeInstruments.Contains(instrument.GetInstrumentType()))
            {
                //start instrument
                TryStartInstrumentSound();
                ToggleInstrument(GetMusicNameByInstrumentType(instrument.GetInstrumentType()), true);
            }
            // Added in every case, even for a type already present, so the list counts instances
            // rather than types.
            activeInstruments.Add(instrument.GetInstrumentType());
        }

        public void RemoveInstrument(IInstrument instrument)
        {
            if (activeInstruments.Contains(instrument.GetInstrumentType()))
            {
                // List.Remove drops a single entry. With two instruments of one type, the track
                // stays unmuted until both are removed.
                activeInstruments.Remove(instrument.GetInstrumentType());
                if (!activeInstruments.Contains(instrument.GetInstrumentType()))
                {
                    ToggleInstrument(GetMusicNameByInstrumentType(instrument.GetInstrumentType()), false);
                }
                // All tracks stop only when no instrument of any type remains.
                if(activeInstruments.Count == 0)
                {
                    StopInstrumentSound();
                }
            }
        }

        private string GetMusicNameByInstrumentType(InstrumentType type)
        {
            // A type named Piano gives BGM_Piano, which must match a started track name; otherwise
            // ToggleInstrument ignores it.
            return "BGM_" + type.ToString();
        }

        private void TryStartInstrumentSound()
        {
            if(instrumentSoundDictionary.Count == 0) //dictionary = 0 mean no active sound atm
            {
                // Every track starts, even for instruments not yet added. Each is muted at once by
                // StartInstrumentSound and unmuted only when its instrument arrives.
                StartInstrumentSound(SOUND_INSTRUMENT_VIOLIN);
                StartInstrumentSound(SOUND_INSTRUMENT_PIANO);
                StartInstrumentSound(SOUND_INSTRUMENT_BONGO);
                StartInstrumentSound(SOUND_INSTRUMENT_CELLO);
                StartInstrumentSound(SOUND_INSTRUMENT_GLOCKENSPIEL);
                StartInstrumentSound(SOUND_INSTRUMENT_GUITAR);
                StartInstrumentSound(SOUND_INSTRUMENT_TRUMPT);
                StartInstrumentSound(SOUND_INSTRUMENT_GOLDENVIOLIN);

                OnInstrumentMusicStart?.Invoke();
            }
        }

        private void StopInstrumentSound()
        {
            foreach (int soundId in instrumentSoundDictionary.Values)
            {
                //stop all instrument sound
                soundPlayer.Stop(soundId, 0f);
            }

            // Clearing lets the next AddInstrument start all tracks again from the beginning.
            instrumentSoundDictionary.Clear();

            OnInstrumentMusicStop?.Invoke();
        }

        private void ToggleInstrument(string name, bool on)
        {
            // Names without a started track are ignored rather than looked up.
            if(!instrumentSoundDictionary.ContainsKey(name))
            {
                return;
            }

            if (on)
            {
                soundPlayer.UnMute(instrumentSoundDictionary[name]);
            }
            else
            {
                soundPlayer.Mute(instrumentSoundDictionary[name]);
            }
        }

        private void StartInstrumentSound(string name)
        {
            int soundId = soundPlayer.Play(name);
            // Dictionary.Add throws on a repeated name. Tracks are only started when the
            // dictionary is empty, so each name is added once per run.
            instrumentSoundDictionary.Add(name, soundId);

            // Muted right after starting so it keeps playing silently, in step with the others.
            ToggleInstrument(name, false);
        }
    }
}
