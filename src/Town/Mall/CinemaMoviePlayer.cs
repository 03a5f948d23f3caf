/*
 * Runs the base attach handling for each item attached to an owned area, then calls TryPlayMovie.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class CinemaMoviePlayer : SaveableObjectStatic
	{
		private MovieType currentMovieType;

		protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemAttachedToOwnedArea (area, item);
			TryPlayMovie ();
		}

		private void TryPlayMovie()
		{

		}
	}
}
