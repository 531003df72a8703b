using System;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Security.Tokens.ClientProxy;

namespace PritaNor.Blaise.Security.ClientProxy
{
    /// <summary>
    /// Runs a proxy call once and runs it again with a freshly created proxy when the tokens next
    /// change, unless a new log-on (ServerManagerImplementation) detaches the retry first.
    /// </summary>
    public static class RetryPattern
    {
        public static void RetryAsyncAction<TProxyType>(Action<TProxyType> proxyAction, Func<TProxyType> createProxy, BlaiseTokens tokens)
            where TProxyType: ITokenClientProxy
        {
            TProxyType proxy = createProxy();
            if (proxy == null)
            {
                return;
            }

            //attach event, when this client needs to refresh it's token
            EventHandler<TokensChangedEventArgs> loginNotValid = null;
            loginNotValid = (sender, args) =>
            {
                // Only the first change repeats the call; later changes leave it alone.
                tokens.TokensChanged -= loginNotValid;
                TProxyType proxyNew = createProxy();
                if (proxyNew == null)
                {
                    return;
                }

                // and just do the call once again with a new proxy to see if the token was indeed the reason for the exception
                proxyAction(proxyNew);
            };
            // Subscribing before the first call means a token change raised during that call also
            // triggers the repeat.
            tokens.TokensChanged += loginNotValid;

            proxyAction(proxy);
        }
    }
}
