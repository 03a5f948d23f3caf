/*
 * Swings the object on its local Z axis between its starting rotation and targetAngle, two seconds
 * each way, endlessly, and kills the tween on destroy.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class StartSceneRotatingLamp : MonoBehaviour
	{
		[SerializeField]
		private float targetAngle;

		private const float duration = 2.0f;

		private void OnDestroy()
		{
			transform.DOKill();
		}

		private void Start()
		{
			transform.DOLocalRotate( new Vector3( 0f, 0f, targetAngle ), duration ).SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo );
		}
	}
}
