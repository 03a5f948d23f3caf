/*
 * Three promise states, plus a struct that pairs a rejection callback with an IRejectable.
 */
using System;

namespace DRATEREX.IAP.Promises
{
	public enum PromiseState
	{
		Pending,
		Rejected,
		Resolved,
	}

	public struct RejectHandler
	{
		public Action<Exception>	callback;
		public IRejectable			rejectable;
	}
}
