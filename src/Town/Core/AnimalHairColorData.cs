/*
 * Asset mapping hair colour types to colours, looked up by a linear scan of a serialized array.
 */
using UnityEngine;
using System;

namespace DRATEREX.Town.Core
{
    [CreateAssetMenu]
    public class AnimalHairColorData : ScriptableObject
    {
        [Serializable]
        public struct HairColorData
        {
            public AnimalHairColorType type;
            public Color color;
        }

        [SerializeField] private HairColorData[] hairColors;

        public Color GetColor( AnimalHairColorType type )
        {
            // White is the result when no entry matches; with duplicate types, the first entry in
            // the array wins.
            Color color = Color.white;
            for( int i = 0; i < hairColors.Length; i++ )
            {
                if( hairColors[i].type == type )
                {
                    color = hairColors[i].color;
                    break;
                }
            }
            return color;
        }
    }
}
