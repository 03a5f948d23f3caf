using System;

namespace DPCommon.Promises
{
	/// <summary>
	/// Same shape as DRATEREX.IAP.Promises.IRejectable, but a separate type.
	/// </summary>
	public interface IRejectable
	{
		void Reject(Exception ex);
	}
}
