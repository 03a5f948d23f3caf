using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The pictures of the foods, and of two foods put together, from the asset in
    /// Resources/Managers/FoodManager.
    /// </summary>
    [CreateAssetMenu]
    public class FoodManager : ScriptableObject
    {
        private const string location = "Managers/FoodManager";

        private static FoodManager instance;

        [Serializable]
        public struct FoodSVG
        {
            public SVGAsset foodSVG;
            public Color foodColor;
        }

        [Serializable]
        public struct FoodItemData
        {
            public FoodItemTypes foodType;
            public FoodSVG[] foodSVGs;
        }

        [Serializable]
        public struct CombinedFoodData
        {
            public FoodItemTypes firstFood;
            public FoodItemTypes secondFood;
            public SVGAsset combinedSVG;
        }

        [SerializeField]
        private List<FoodItemData> foods = new List<FoodItemData>();

        [SerializeField]
        private List<CombinedFoodData> combinations = new List<CombinedFoodData>();

        public static FoodManager Instance {
            get {
                if (instance == null) {
                    instance = ResourceManager.GetObject<FoodManager>(location);
                }
                return instance;
            }
        }

        /// <summary>
        /// The food's pictures, or the default value when the food has none.
        /// </summary>
        public static FoodItemData GetFoodItemData(FoodItemTypes type)
        {
            return Instance.foods.Find(food => food.foodType == type);
        }

        /// <summary>
        /// The picture of the two foods together, in either order; null when they don't combine.
        /// </summary>
        public static SVGAsset GetCombinedFoodSVG(FoodItemTypes first, FoodItemTypes second)
        {
            CombinedFoodData combined = Instance.combinations.Find(c =>
                (c.firstFood == first && c.secondFood == second) || (c.firstFood == second && c.secondFood == first));
            return combined.combinedSVG;
        }
    }
}
