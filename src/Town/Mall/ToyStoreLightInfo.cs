/*
 * Carries one light's on flag and weight to ToyStoreLighting.
 */
namespace DRATEREX.Town.Mall
{
	public class ToyStoreLightInfo
	{
		public bool On;

		public float Weight;

		public ToyStoreLightInfo(bool on, float weight)
		{
			On = on;
			Weight = weight;
		}
	}
}
