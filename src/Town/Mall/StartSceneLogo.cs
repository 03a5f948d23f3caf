/*
 * Shows the localized logo either by dropping it from its start point to its final point with a
 * bounce, a rotation punch and a sound, or by placing it there at once. HideImmediately returns it
 * to the start point and deactivates it. Only the move tween is stored, and each entry point kills
 * it first, so two moves never compete for the position.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class StartSceneLogo : MonoBehaviour
	{
		[SerializeField]
		private Transform logo;

		[SerializeField]
		private Transform logoStarPoint;

		[SerializeField]
		private Transform logoFinalPoint;

		[SerializeField]
		private StartSceneLogoLocalizator localizator;

		[SerializeField]
		private DPCommon.SoundPlayer soundPlayer;

		private Tween logoTween;

		private void OnDestroy()
		{
			TryKillLogoTween();
		}

		public void AnimateIn()
		{
			// Localizing before activation means the first visible frame already shows the right
			// language's logo.
			DoLocalize();
			logo.gameObject.SetActive( true );

			TryKillLogoTween();
			logoTween = logo.DOMove( logoFinalPoint.position, 1.2f ).SetEase( Ease.OutBounce );
			// This punch is not stored in logoTween, so TryKillLogoTween does not stop it.
			logo.DOPunchRotation( new Vector3( 0f, 0f, 15f ), 1.2f, 8, 1f );

			soundPlayer.Play( "Start_LogoFallDown" );
		}

		public void ShowImmediately()
		{
			DoLocalize();
			logo.gameObject.SetActive( true );

			TryKillLogoTween();
			logo.position = logoFinalPoint.position;
		}

		public void HideImmediately()
		{
			TryKillLogoTween();
			logo.position = logoStarPoint.position;

			logo.gameObject.SetActive( false );
		}

		private void DoLocalize()
		{
			localizator.Localize();
		}

		private void TryKillLogoTween()
		{
			if( logoTween != null )
			{
				logoTween.Kill( false );
			}
		}
	}
}
