/*
 * Attach area for the toy machine that adds nothing to ActionAreaAttach and serves as a separate
 * component type.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2ToyMachineArea : ActionAreaAttach
    {
    }
}
