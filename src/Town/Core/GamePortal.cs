/*
 * Turns a portal into an entry point for another game or for the current game's main scene.
 * Initialize decides activation once: the portal becomes tappable when the target app is installed
 * or a store link is available, and it shows active or inactive art to match. A tap either zooms
 * the camera in through PortalZoomInEffect and then loads the scene or opens the app, or goes
 * straight to a parental lock that leads to the app store. appStoreLink is filled during
 * activation and read later by the lock callback.
 */
using UnityEngine;

using DPCommon;

/// Namespace
namespace DRATEREX.Town.Core
{
    public class GamePortal : MonoBehaviour, IInitializeable
    {
        /*****************
         * Members 
         *****************/
        [SerializeField]
        private Games targetGame;

        [SerializeField]
        private GameObject activeArt;
        [SerializeField]
        private GameObject inActiveArt;

        [SerializeField]
        private PortalZoomInEffect zoomEffect;

        [SerializeField]
        private EffectController openingEffect;

        /// <summary>
        /// Set only by TryActivatePortal and never reset.
        /// </summary>
        private bool isActivated = false;

        /// <summary>
        /// Stays empty for the current game and whenever no remote link is found; either way
        /// ParentLockCallBack then does nothing.
        /// </summary>
        private string appStoreLink = string.Empty; // Remote link to the app store (Mobile apps only) that we keep track of if we have not have the app installed

        public void Initialize()
        {
            TryActivatePortal();
            // One of the two art objects ends up active and the other inactive; a missing object
            // is skipped.
            if (isActivated)
            {
                if (activeArt != null)
                {
                    activeArt.SetActive(true);
                }
                if (inActiveArt != null)
                {
                    inActiveArt.SetActive(false);
                }
            }
            else
            {
                if (activeArt != null)
                {
                    activeArt.SetActive(false);
                }
                if (inActiveArt != null)
                {
                    inActiveArt.SetActive(true);
                }
            }
        }
        private void TryActivatePortal()
        {
            string appURL = TownApplicationLinkerHelper.GetAppURL(targetGame);
            bool hasApplicationInstalled = DPApplicationLinkerManager.HasApplicationInstalled(appURL);
            // For the portal to the current game, short-circuiting skips the remote lookup, so
            // that portal is always activated and appStoreLink stays empty.
            bool hasRemoteStoreLink = targetGame == LinkerGameGlobalManager.GameName || RemoteSettingsHelper.TryGetAppStoreLink(targetGame, LinkerGameGlobalManager.TargetPlatform, out appStoreLink);

            Debug.Log("Trying to get remote store link for game " + targetGame + ", received : " + appStoreLink);

            if (hasApplicationInstalled || hasRemoteStoreLink)
            {
                var receiver = GetComponent<DPRaycastReceiver>();
                if (receiver)
                {
                    // Unsubscribing first prevents a second handler if Initialize runs again.
                    receiver.OnTouchAndRelease -= OnPortalTouched;
                    receiver.OnTouchAndRelease += OnPortalTouched;
                }

                if (openingEffect != null)
                {
                    TryPlayOpeningEffect();
                }


                isActivated = true;
            }
        }

        private void TryPlayOpeningEffect()
        {
            // Defaults to true, so games other than Street and Mall never play the opening effect.
            bool seen = true;
            switch (targetGame)
            {
                case Games.Street:
                    // The flag is read before it is saved as seen, so the effect plays only the
                    // first time this activation is recorded.
                    seen = TownPlayerPrefsHelper.Instance.seenStreetOpening;
                    TownPlayerPrefsHelper.Instance.SaveSeenStreetOpening(true);
                    break;

                case Games.Mall:
                    seen = TownPlayerPrefsHelper.Instance.seenMallOpening;
                    TownPlayerPrefsHelper.Instance.SaveSeenMallOpening(true);
                    break;
            }
            if (!seen && openingEffect != null)
            {
                openingEffect.Play();
            }
        }

        private void OnPortalTouched(DPRaycastHit hit)
        {
            // There are three paths. The current game zooms and then loads its main scene. An
            // installed game zooms and then opens. A game that is not installed skips the zoom and
            // goes straight to the store flow in TryOpenGame.
            if (targetGame == LinkerGameGlobalManager.GameName)
            {
                StartPortalSequence();
            }
            else
            {
                string appURL = TownApplicationLinkerHelper.GetAppURL(targetGame);
                bool hasApplicationInstalled = DPApplicationLinkerManager.HasApplicationInstalled(appURL);
                if (hasApplicationInstalled)
                {
                    StartPortalSequence();
                }
                else
                {
                    TryOpenGame();
                }
            }
        }

        private void StartPortalSequence()
        {
            zoomEffect.ZoomToTarget(transform.position, OnZoomedToPortal);
        }
        private void OnZoomedToPortal()
        {
            // Runs as the zoom sequence's completion callback, when the camera has reached the
            // portal and the white overlay is fully opaque.
            if (targetGame != LinkerGameGlobalManager.GameName)
            {
                TryOpenGame();
            }
            else
            {
                TownLoader.LoadSceneWithId(LinkerGameGlobalManager.MainSceneId);
            }
        }
        private void TryOpenGame()
        {
            bool openApp = false;
            string appURL = TownApplicationLinkerHelper.GetAppURL(targetGame);
            Debug.Log("Try to open " + targetGame + " with URL " + appURL);
            if (DPApplicationLinkerManager.HasApplicationInstalled(appURL))
            {
                Debug.Log("User has application installed, trying to open...");
                // openApp stays false both when the app is not installed and when it fails to
                // open; both cases lead to the parental lock.
                openApp = DPApplicationLinkerManager.TryOpenApplication(appURL);
            }
            if (!openApp)
            {
                Debug.Log("Failed to open app, redirecting to appstore");
                DPParentsLock.DPParentsLockManager.Show(ParentLockCallBack, false, false);
            }
        }

        private void ParentLockCallBack(bool passed)
        {
            // A failed check or an empty link ends the flow without opening anything.
            if (passed && !string.IsNullOrEmpty(appStoreLink))
            {
                DPApplicationLinkerManager.TryOpenAppstore(appStoreLink);
            }
        }
    }
}
