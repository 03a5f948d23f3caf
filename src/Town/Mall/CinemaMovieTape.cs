/*
 * A draggable tape item that stores its movie type in save data and shows a graphic chosen by that
 * type. GetSaveData wraps the base item data in CinemaMovieTapeSaveData with the type added, and
 * ApplySaveData reads the type back.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine.Events;
using EasyEditor;

namespace DRATEREX.Town.Mall {
    public class CinemaMovieTapeSaveData 
    : ItemSaveData {
        public MovieType Type;

        public CinemaMovieTapeSaveData(SaveData data) : base(data) { }
    }

    public class CinemaMovieTape : ItemDraggable {

        [SerializeField]
        private MovieType type;

        [SerializeField]
        private SVGRenderer tapeSvg;
        [SerializeField]
        private SVGRenderer[] svgs;
        [HideInInspector]
        public int svgIndex;

        public MovieType Type {
            get {
                return type;
            }
        }

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
            // Expects the object GetSaveData builds; any other SaveData type makes the as-cast
            // null, and reading Type then throws.
            type = (data as CinemaMovieTapeSaveData).Type;
        }

        public override SaveData GetSaveData() {
            var data = new CinemaMovieTapeSaveData(base.GetSaveData());
            data.Type = type;
            return data;
        }
     
        private void OnValidate() {
            UpdateVisual();
        }

        private void UpdateVisual() {
            // The enum value indexes svgs, whose graphic the shown tape takes. Values beyond the
            // array leave tapeSvg unchanged.
            int index = (int)type;
            if (index < svgs.Length) {
                tapeSvg.vectorGraphics = svgs[index].vectorGraphics;
            }
        }
    }
}
