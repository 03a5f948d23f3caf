/*
 * Adds no behaviour of its own and acts exactly like ActionAreaDestroy.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2FlushArea : ActionAreaDestroy
    {
        
    }
}
