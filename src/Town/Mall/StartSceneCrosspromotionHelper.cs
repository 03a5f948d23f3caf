/*
 * Holds cross-promotion display requests until the framework reports ready. ChangeAction records
 * the latest request and forwards it only after SetDPBaseReady, which replays whatever was
 * requested last. A request that repeats the current action is ignored.
 */
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class StartSceneCrosspromotionHelper
	{
		private bool dpbaseReady;
		private CrosspromotionAction currentAction = CrosspromotionAction.None;

		public void SetDPBaseReady()
		{
			dpbaseReady = true;
			DoAction( currentAction );
		}

		public void ChangeAction( CrosspromotionAction action )
		{
			// Dropping repeats means a second identical request is not sent to CPController again.
			if( action == currentAction )
			{
				return;
			}

			currentAction = action;
			if( dpbaseReady )
			{
				DoAction( currentAction );
			}
		}

		private void DoAction( CrosspromotionAction action )
		{
			// None has no case, so the initial state forwards nothing.
			switch( action )
			{
				case CrosspromotionAction.Show:
					CrossPromotion.CPController.ShowCrossPromotionInstant();
					break;
				case CrosspromotionAction.Hide:
					CrossPromotion.CPController.HideCrossPromotionInstant();
					break;
				case CrosspromotionAction.AnimateIn:
					CrossPromotion.CPController.AnimateCrossPromotionIn();
					break;
				case CrosspromotionAction.AnimatedOut:
					CrossPromotion.CPController.AnimateCrossPromotionOut();
					break;
			}
		}
	}
}
