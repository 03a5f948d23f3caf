using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The script of the "TownGlobalStart" scene: it starts the game.
    /// </summary>
    public class TownGlobalStart : MonoBehaviour
    {
        private void Start()
        {
            LinkerGameGlobalManager.Instance.Initialize();
        }
    }
}
