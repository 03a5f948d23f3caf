/*
 * Places an object in the draw order by its world position: the calculator turns the position into
 * a layer and an order, and the proxy applies them.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ObjectSorter
    {
        public static void SortInArea(ISortingProxy sortingProxy, Vector2 targetPosition)
        {
            SortedRendererCoordinates coordinates = SortedRendererCalculator.GetSortingCoordinatesInLocation(targetPosition);
            sortingProxy.SetSortingLayerValueAndOrder(coordinates.sortingLayerValue,coordinates.sortingOrder);
        }
    }
}
