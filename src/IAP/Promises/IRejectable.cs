/*
 * Interface with a single Reject method that takes the Exception behind the rejection.
 */
using System;

namespace DRATEREX.IAP.Promises
{
	public interface IRejectable
	{
		void	Reject (Exception ex);
	}
}
