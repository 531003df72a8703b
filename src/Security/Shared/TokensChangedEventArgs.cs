using System;

namespace PritaNor.Blaise.Security.Shared
{
    /// <summary>
    /// Arguments for handling tokens changed event.
    /// </summary>
    public sealed class TokensChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the raising instance itself, so it also reflects any later token updates.
        /// </summary>
        public TokensChangedEventArgs(BlaiseTokens newTokens)
        {
            this.NewTokens = newTokens;
        }

        /// <summary>
        /// Changed tokens
        /// </summary>
        public BlaiseTokens NewTokens { get; private set; }

    }
}
