/*
 * Boots the start scene. On Awake it sets the game identity and app settings, prepares a hidden
 * start button and asks the framework to load, and OnDpFrameworkInitialized then chooses the
 * opening. When DPStarter is present the intro plays, and the logo, button and overlays appear
 * once it completes; otherwise, including when TownLoader is mid-load, the final scene is shown at
 * once. The start button either skips a playing intro with a flash or enters the game by loading
 * scene 20100. Each store-toggle subscription removes the handler first, so repeated calls leave
 * only one.
 */
using DRATEREX.Base;
using DRATEREX.CrossPromotion;
using DRATEREX.Starter2;
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Mall
{
	public class StartSceneManager : MonoBehaviour
	{
		[SerializeField]
		private StartSceneIntro intro;

		[SerializeField]
		private StartSceneStartButton playButton;

		[SerializeField]
		private StartSceneFlash flash;

		[SerializeField]
		private StartSceneLogo logo;

		private StartSceneCrosspromotionHelper cpHelper;

		private void Awake()
		{
			PreInitialize();
		}

		private void OnDestroy()
		{
			// Detaches from the singleton's event so it stops calling into a destroyed manager.
			IAPManager.Instance.OnStoreToggled -= OnIAPShopToggled;
		}

		private void PreInitialize()
		{
			LinkerGameGlobalManager.GameName = Games.Mall;
			// The same id that EnterGame loads.
			LinkerGameGlobalManager.MainSceneId = 20100;

			Application.backgroundLoadingPriority = ThreadPriority.Low;
			Application.targetFrameRate = 60;

			if( Application.isEditor )
			{
				// In the editor the game pauses while the window is unfocused.
				Application.runInBackground = false;
			}

			// Created before the framework loads; it holds any requested action until Initialize
			// marks the framework ready.
			cpHelper = new StartSceneCrosspromotionHelper();

			InitializeStartButton();
			LaunchDPBase();
		}

		private void InitializeStartButton()
		{
			playButton.Setup( HandleOnPlayButtonTouched );
			playButton.HideVisual();
			// SetSize with None gives the collider zero size, so the hidden button cannot be
			// touched.
			playButton.SetSize( StartButtonSize.None );
		}

		private void LaunchDPBase()
		{
			LinkerGameGlobalManager.Instance.FrameworkInitializer.LoadFramework( OnDpFrameworkInitialized );
		}

		private void OnDpFrameworkInitialized()
		{
			Initialize();

			if( DPStarter.IsPresent )
			{
				QualityHelper.SelectQuality();
				StartWithIntroAnimation();
			}
			else if( TownLoader.IsLoading() )
			{
				ShowFinalSceneImmediately();
				// TownLoader resumes only after the final scene is in place.
				TownLoader.Resume();
			}
			else
			{
				ShowFinalSceneImmediately();
			}
		}

		private void Initialize()
		{
			cpHelper.SetDPBaseReady();

			TownGameSettings.Setup();

			SetStartSceneActive();
			AssertMusicPlayerPresent();
		}

		private void StartWithIntroAnimation()
		{
			intro.Play( OnIntroCompleted );
			logo.HideImmediately();

			// After the first run, a full-screen hit area lets a tap anywhere skip the intro.
			if( !TownPlayerPrefsHelper.Instance.firstRunEver )
			{
				playButton.SetSize( StartButtonSize.FullScreen );
			}
		}

		private void ShowFinalSceneImmediately()
		{
			// Show is requested first, and ShowGameUI then requests AnimateIn; because the helper
			// drops only repeats of the current action, both are forwarded.
			cpHelper.ChangeAction( CrosspromotionAction.Show );

			IAPManager.Instance.ToggleStoreButton( true );
			IAPManager.Instance.OnStoreToggled -= OnIAPShopToggled;
			IAPManager.Instance.OnStoreToggled += OnIAPShopToggled;

			// Passing false drops the intro's completion callback, so OnIntroCompleted does not
			// animate the logo or show the UI a second time.
			intro.Skip( false );
			logo.ShowImmediately();

			ShowGameUI();
		}

		private void OnIntroCompleted()
		{
			logo.AnimateIn();
			ShowGameUI();
		}

		private void AssertMusicPlayerPresent()
		{
			// For Games.Mall this gives "MallMusicPlayer".
			string resourceFolderPath = LinkerGameGlobalManager.GameName.ToString() + "MusicPlayer";
			var resource = ResourceManager.GetGameObject( resourceFolderPath );

			// By default, it won't instantiate music player if it can't find it in the resource folder
			if( resource != null )
			{
				IMusicPlayer musicPlayer = resource.GetComponent<IMusicPlayer>();
				if( musicPlayer != null )
				{
					musicPlayer.Instantiate();
					return;
				}
			}

			Debug.LogError( "No MusicPlayer found inside Resources/" + resourceFolderPath + " !" );
		}

		private void HandleOnPlayButtonTouched()
		{
			// Taps are ignored while a framework screen is open or a scene is loading.
			if( !DPBase.IsOnScreen
				&& !TownLoader.IsLoading() )
			{
				if( intro.IsPlaying )
				{
					SkipIntroAnimation();
				}
				else
				{
					EnterGame();
				}
			}
		}

		private void SkipIntroAnimation()
		{
			flash.Flash();
			ShowFinalSceneImmediately();
		}

		private void EnterGame()
		{
			playButton.SetSize( StartButtonSize.None );

			// Cross-promotion animates out while the store button and main UI are hidden before
			// the load.
			cpHelper.ChangeAction( CrosspromotionAction.AnimatedOut );

			IAPManager.Instance.ToggleStoreButton( false );
			MainUI.Instance.Hide();

			TownPlayerPrefsHelper.Instance.SaveFirstRunEver( false );

			IAPManager.Instance.OnStoreToggled -= OnIAPShopToggled;
			TownLoader.LoadSceneWithId( 20100 );
			IAPManager.Instance.ToggleStoreButton( false );
		}

		private void SendTapIAPFlurryEvent()
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add( "Pressed button", "Splash_cart" );

			DPAnalytics.LogEventFlurry( "TapIAPButton", args );
		}

		private void ShowGameUI()
		{
			playButton.ShowVisual();
			AnimateInOverlay();
			ShowMainUI();
		}

		private void AnimateInOverlay()
		{
			cpHelper.ChangeAction( CrosspromotionAction.AnimateIn );

			IAPManager.Instance.ToggleStoreButton( true );
			IAPManager.Instance.OnStoreToggled -= OnIAPShopToggled;
			IAPManager.Instance.OnStoreToggled += OnIAPShopToggled;
		}

		private void OnIAPShopToggled( bool enabled )
		{
			if( enabled )
			{
				SendTapIAPFlurryEvent();
			}
		}

		private void SetStartSceneActive()
		{
			Scene activeScene = SceneManager.GetSceneByName( LocationTypeHelper.StartSceneName );
			SceneManager.SetActiveScene( activeScene );
		}

		private void ShowMainUI()
		{
			MainUI.Instance.Show();
		}

		private void Update()
		{
			// Quits only when nothing else is layered on top: no load, framework screen or store
			// window.
			if( Input.GetKeyDown( KeyCode.Escape )
				&& !TownLoader.IsLoading()
				&& !DPBase.IsOnScreen
				&& !IAPManager.Instance.IsIAPWindowToggled )
			{
				Application.Quit();
			}
		}
	}
}
