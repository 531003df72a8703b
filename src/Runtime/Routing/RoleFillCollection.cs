/*
 * Holds the fills of the texts that have one role. Its key is the role name itself, which
 * ComputedFillCollectionDictionary.IndexOf(string) searches for.
 */
namespace PritaNor.Blaise.Runtime.Routing
{
    internal class RoleFillCollection : 
        IdentifiableFillCollection,
        IRoleFillCollection
    {
        private string _role;

        internal RoleFillCollection(string role)
            : base()
        {
            _role = role;
        }

        #region IRoleFillCollection
        public string Role
        {
            get { return _role; }
        }
        #endregion

        #region IIdentifiableObject Members

        public override string Key
        {
            get { return Role; }
        }

        #endregion
    }
}
