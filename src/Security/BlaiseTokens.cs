using System;
using System.Linq;
using PritaNor.Blaise.Security.DataContract.Management;
using System.Security;
using PritaNor.Blaise.Text;
using PritaNor.Blaise.Security.Shared;

namespace PritaNor.Blaise.Security
{
    /// <summary>
    /// Holds the access and refresh tokens in plain form; the Encrypted properties compute
    /// Crypt(..., true) again on every read.
    /// </summary>
    public class BlaiseTokens
    {
        #region Properies
        /// <summary>
        /// Manage a single instance of this class.
        /// </summary>
        private static BlaiseTokens _instance;
      
        /// <summary>
        /// Access to the token since 3.9 vanilla
        /// </summary>
        public string AccessToken { get; private set; }
       
        /// <summary>
        /// Access to the token since 3.9 encrypted
        /// </summary>
        public string AccessTokenEncrypted { get { return Security.Crypt(this.AccessToken, true); } }
        
        /// <summary>
        /// Access to the refresh token
        /// </summary>
        public string RefreshToken { get; private set; }
        
        /// <summary>
        /// Access to the refresh token encrypted
        /// </summary>
        public string RefreshTokenEncrypted { get { return Security.Crypt(RefreshToken, true); } }

        /// <summary>
        /// Gets a bool value indicating that we have an access token
        /// </summary>
        public bool HasAccessToken { get { return !string.IsNullOrEmpty(AccessToken); } }
        
        /// <summary>
        /// Gets a bool value indicating that we have an refresh token
        /// </summary>
        public bool HasRefreshToken { get { return !string.IsNullOrEmpty(RefreshToken); } }
        /// <summary>
        /// The current or a new instance of tokens. 
        /// </summary>
        public static BlaiseTokens Current
        {
            get
            {
                // The first read creates an instance with empty tokens; every later read returns
                // that same instance.
                if (_instance == null)
                {
                    _instance = new BlaiseTokens(string.Empty, string.Empty);
                }
                return _instance;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of tokens
        /// </summary>
      
        public BlaiseTokens(string accessToken, string refreshToken)
            : this(accessToken, refreshToken, false)
        { }


        #endregion

        #region Public methods

      
        /// <summary>
        /// Detaches all event handlers from the object.
        /// </summary>
        public void DetachEventHandlers()
        {
            // Removes every subscriber, not only the handlers the caller attached.
            this.TokensChanged = null;
        }

        /// <summary>
        /// With valuesAreEncrypted set, both values pass through Crypt(false), the opposite flag to
        /// the one the Encrypted properties use.
        /// </summary>
        public BlaiseTokens(string accessToken, string refreshToken, bool valuesAreEncrypted)
        {
            if (valuesAreEncrypted)
            {
                this.AccessToken = accessToken.Crypt(false);
               this.RefreshToken = refreshToken.Crypt(false);
              
            }
            else
            {
                this.AccessToken = accessToken;
               this.RefreshToken = refreshToken;
               
            }
        }

        public void UpdateTokens(string accessToken, string refreshToken)
        {

            bool changed = false;

            // Null or empty arguments leave the stored token as it is, so this cannot clear a
            // token; an ordinally equal value does not count as a change.
            if (!string.IsNullOrEmpty(accessToken) && !accessToken.Equals(this.AccessToken, StringComparison.Ordinal))
            {
                this.AccessToken = accessToken;
               changed = true;
            }
          

            if (!string.IsNullOrEmpty(refreshToken) && !refreshToken.Equals(this.RefreshToken, StringComparison.Ordinal))
            {
                this.RefreshToken = refreshToken;
                changed = true;
            }
            
            // Raised at most once per call and only after both tokens are assigned, so handlers
            // see both new values.
            if (changed)
            {
                //Notify the tokens changed event.
                if (this.TokensChanged != null)
                {
                    this.TokensChanged(this, new TokensChangedEventArgs(this));
                }
            }

        }
      
       

        public event EventHandler<TokensChangedEventArgs> TokensChanged;

       
        #endregion

        #region protected
        /// <summary>
        /// Clears the access and refresh tokens.
        /// </summary>
        public void ClearTokens()
        {
            // Raises no TokensChanged event.
            this.AccessToken = string.Empty;
            this.RefreshToken = string.Empty;
        }
        #endregion

    }
}
