namespace PritaNor.Blaise.Shared.ServiceModelEx {
	using System;
	using System.Reflection;
	using System.Runtime.ExceptionServices;
	using System.ServiceModel;
	
	/// <summary>
	/// The client channels (Security.Tokens, Administer.Deploy, Runtime.Data and Runtime.Session proxies) call an operation by name with Invoke, a protected method of Mono's
	/// ChannelBase; the .NET Framework reference assemblies show only BeginInvoke and EndInvoke.
	/// ChannelBase is a protected class, so this extends the IClientChannel it implements. It
	/// reaches whichever method the runtime has and hands on the call's own exception, so a fault
	/// arrives as the FaultException the proxies catch.
	/// </summary>
	internal static class ChannelBaseExtensions {
		public static object Invoke (this IClientChannel channel, string methodName, object[] args) {
			// From ChannelBase itself: a channel class may have an Invoke of its own that forwards here.
			var type = channel.GetType();
			while (type.BaseType != null && !(type.IsGenericType && type.GetGenericTypeDefinition().Name == "ChannelBase`1")) {
				type = type.BaseType;
			}
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;
			try {
				var invoke = type.GetMethod("Invoke", flags, null, new[] { typeof(string), typeof(object[]) }, null);
				if (invoke != null) {
					return invoke.Invoke(channel, new object[] { methodName, args });
				}
				
				var result = (IAsyncResult)type.GetMethod("BeginInvoke", flags).Invoke(channel, new object[] { methodName, args, null, null });
				return type.GetMethod("EndInvoke", flags).Invoke(channel, new object[] { methodName, args, result });
			}
			catch (TargetInvocationException ex) {
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}
	}
}
