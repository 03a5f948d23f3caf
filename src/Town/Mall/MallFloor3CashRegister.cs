/*
 * A saveable static object that adds nothing to its base type.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3CashRegister : SaveableObjectStatic
    {
    }
}
