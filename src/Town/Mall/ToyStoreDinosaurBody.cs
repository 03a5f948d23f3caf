/*
 * Releases the touch lock a tenth of a second after each touch, showing nothing.
 */
namespace DRATEREX.Town.Mall
{
	using UnityEngine;

	public class ToyStoreDinosaurBody : ToyStoreDinosaurController
	{
		protected override void OnTouchAnimation()
		{
			Invoke("OnTouchAnimationFinish", 0.1f);
		}
	}
}
