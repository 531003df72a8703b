/*
 * These are claim type names: "sub" and "role" are the standard JWT subject and role claims, while
 * Action, Serverpark and Instrument are URI-style claim types, and Anonymous is a plain name
 * value.
 */
namespace PritaNor.Blaise.Security
{
    public static class BlaiseClaim
    {
        public const string JwtClaimName = "sub";
        public const string JwtClaimRole = "role";

        public const string Action = "http://schemas.blaise.nl/identity/claims/action";
        public const string Serverpark = "http://schemas.blaise.nl/resource/claims/serverpark";
        public const string Instrument = "http://schemas.blaise.nl/resource/claims/instrument";

        public const string Anonymous = "Anonymous";
    }
}
