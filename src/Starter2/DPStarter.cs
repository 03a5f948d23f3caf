using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Starter2
{
    /// <summary>
    /// The script of the "DPStarter" scene: it loads the game's start scene on top of itself and
    /// stays until a scene replaces both.
    /// </summary>
    public class DPStarter : MonoBehaviour
    {
        private const string GameStartSceneName = "start";

        private static DPStarter instance;

        public static bool IsPresent {
            get { return instance != null; }
        }

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            SceneManager.LoadSceneAsync(GameStartSceneName, LoadSceneMode.Additive);
        }
    }
}
