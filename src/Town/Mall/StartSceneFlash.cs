/*
 * Fades the child SVG renderer's alpha from 1 to 0 over one second with a cubic ease-in. The
 * renderer is enabled before the fade and disabled when it completes.
 */
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class StartSceneFlash : MonoBehaviour
	{
		private SVGRenderer flash;
		private Color tempColor;

		private Tweener flashTweener;

		private void OnDestroy()
		{
			// Kills a running fade so its alpha setter stops touching the renderer after this
			// object is gone.
			if( flashTweener != null && flashTweener.IsPlaying() )
			{
				flashTweener.Kill( false );
			}
		}

		public void Flash()
		{
			if( flash == null )
			{
				// Looked up lazily on first use and cached.
				flash = GetComponentInChildren<SVGRenderer>();
			}

			flash.enabled = true;
			flashTweener = DOTween.To( SetAlpha, 1f, 0f, 1f ).SetEase( Ease.InCubic ).OnComplete( () =>
				{
					flash.enabled = false;
				} );
		}

		private void SetAlpha( float alpha )
		{
			tempColor = flash.color;
			tempColor.a = alpha;

			flash.color = tempColor;
		}
	}
}
