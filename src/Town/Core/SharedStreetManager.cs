/*
 * Sets up the shared street scene on Awake: initializes both portals and the sound player, starts
 * the trees' idle sway and shows the main UI. It relies on serialized references that must all be
 * assigned in the Inspector.
 */
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Manage scene structure like Tree, Path , etc 
    /// </summary>
    public class SharedStreetManager : MonoBehaviour
    { 

        [SerializeField] private GamePortal streetPortal;
        [SerializeField] private GamePortal mallPortal;
        [SerializeField] private TreeAnimation treeAnimation;
        [SerializeField] private SoundPlayer soundPlayer;

        private void Awake()
        {
            InitializePortals();
            soundPlayer.Initialize();
            treeAnimation.PlayIdleAnimation();
            MainUI.Instance.Show();
        }

        private void InitializePortals()
        {
            streetPortal.Initialize();
            mallPortal.Initialize();
        }
    }
}
