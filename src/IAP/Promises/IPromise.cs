/*
 * Generic promise contract for a TPromised value. It offers naming, Done overloads that end a
 * chain, and Catch. Its Then overloads continue with another promise, a promise without a value, a
 * side-effect action or a plain transform. ThenAll and ThenRace take a function that returns
 * several promises.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Promises
{
	public interface IPromise <TPromised>
	{
		IPromise<TPromised> WithName(string name);
		
		/// <summary>
		/// Done returns void, so nothing can be chained after it; Then and Catch return promises,
		/// so chaining can continue.
		/// </summary>
		void Done (Action<TPromised> onResolved, Action<Exception> onRejected);
		void Done (Action<TPromised> onResolved);
		void Done ();
		
		IPromise<TPromised> Catch (Action<Exception> onRejected);

		IPromise<ConvertedT> Then<ConvertedT> (Func<TPromised,IPromise<ConvertedT>> onResolved);
		IPromise Then (Func<TPromised,IPromise> onResolved);
		IPromise<TPromised> Then (Action<TPromised> onResolved);

		IPromise<ConvertedT> Then<ConvertedT> (Func<TPromised,IPromise<ConvertedT>> onResolved, Action<Exception> onRejected);
		IPromise Then (Func<TPromised,IPromise> onResolved, Action<Exception> onRejected);
		IPromise<TPromised> Then (Action<TPromised> onResolved, Action<Exception> onRejected);

		/// <summary>
		/// Maps the resolved value straight to ConvertedT, while the overloads above take callbacks
		/// that return a promise.
		/// </summary>
		IPromise<ConvertedT> Then<ConvertedT> (Func<TPromised,ConvertedT> transform);

		/// <summary>
		/// Marked Obsolete, so any use gives a compiler warning telling the caller to use Then; its
		/// signature matches the transform overload of Then.
		/// </summary>
		[Obsolete("Use Then instead")]
		IPromise<ConvertedT> Transform<ConvertedT> (Func<TPromised,ConvertedT> transform);
		
		/// <summary>
		/// ThenAll returns one promise of the whole IEnumerable&lt;ConvertedT&gt;, while ThenRace
		/// returns a promise of a single ConvertedT.
		/// </summary>
		IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT> (Func<TPromised,IEnumerable<IPromise<ConvertedT>>> chain);
		IPromise ThenAll (Func<TPromised,IEnumerable<IPromise>> chain);
		
		IPromise<ConvertedT> ThenRace<ConvertedT> (Func<TPromised,IEnumerable<IPromise<ConvertedT>>> chain);
		IPromise ThenRace (Func<TPromised,IEnumerable<IPromise>> chain);
	}
}
