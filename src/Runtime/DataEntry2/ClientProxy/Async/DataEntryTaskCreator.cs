using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace PritaNor.Blaise.Runtime.DataEntry2.ClientProxy.Async
{
	public static class DataEntryTaskCreator
	{
		static void TransferCompletion<T>(TaskCompletionSource<T> tcs, AsyncCompletedEventArgs e, Func<T> getResult)
		{
			if (e.UserState != tcs)
				return;
			// Error wins over Cancelled; the result is read only on success.
			if (e.Error != null)
				tcs.TrySetException(e.Error);
			else if (e.Cancelled)
				tcs.TrySetCanceled();
			else
				tcs.TrySetResult(getResult.Invoke());
		}

		public static Task<PageResponse3> GetStartResponse3Task(DataEntryServiceClientProxyAsync proxy, GoToStartPageAction pageResponseAction)
		{
			var tcs = new TaskCompletionSource<PageResponse3>();
			// The handler is added on every call and never removed, so each later completion also
			// reaches this task; the task passed as userState lets it take only its own call's
			// completion. Subscribing before the async call keeps a fast completion from being missed.
			proxy.GetPageResponse3Completed += (s, e) => TransferCompletion(tcs, e, () => { return e.PageResponse; });
			proxy.GetStartResponse3Async(pageResponseAction, tcs);
			return tcs.Task;
		}

		public static Task<PageResponse3> GetPageResponse3Task(DataEntryServiceClientProxyAsync proxy, PageResponseAction3 pageResponseAction)
		{
			var tcs = new TaskCompletionSource<PageResponse3>();
			proxy.GetPageResponse3Completed += (s, e) => TransferCompletion(tcs, e, () => { return e.PageResponse; });
			proxy.GetPageResponse3Async(pageResponseAction, tcs);
			return tcs.Task;
		}
	}
}
