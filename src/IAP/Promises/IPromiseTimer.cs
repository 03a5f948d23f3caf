/*
 * Timer interface that returns promises which wait a number of seconds, or until or while a
 * TimeData predicate holds. Update advances the timer by a frame delta.
 */
using System;

namespace DRATEREX.IAP.Promises
{
	public interface IPromiseTimer
	{
		IPromise WaitFor(float seconds);
		IPromise WaitUntil(Func<TimeData, bool> predicate);
		IPromise WaitWhile(Func<TimeData, bool> predicate);
		void Update(float deltaTime);
	}
}
