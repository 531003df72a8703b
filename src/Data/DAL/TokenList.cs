using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Ordered list of tokens. A list is itself a token, so a nested list renders in place.
    /// </summary>
    public class TokenList : List<IToken>, IToken
    {
        /// <summary>
        /// Returns the list, so adds can be chained: list.Add(keyword).Add(alias).
        /// </summary>
        public new TokenList Add(IToken token)
        {
            base.Add(token);
            return this;
        }

        TokenList IToken.GetList()
        {
            return this;
        }
    }
}
