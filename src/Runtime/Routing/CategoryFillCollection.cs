/*
 * Holds the fills of one category text of an enumeration, identified by the category code together
 * with a text role. The key joins the code and the role, and uses "Category" when the role is null
 * or empty. ComputedFillCollectionDictionary looks collections up with the same key.
 */
using Blaise = PritaNor.Blaise;

using PritaNor.Blaise.Meta.Runtime;

using Routing = PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal class CategoryFillCollection : 
        IdentifiableFillCollection,
        Routing.ICategoryFillCollection
    {
        private int _code;
        private string _role;

        /// <summary>
        /// Joins the code and the role; CodeRoleToKey(3, "Help") gives "3Help", and
        /// CodeRoleToKey(3, null) and CodeRoleToKey(3, "") both give "3Category".
        /// </summary>
        internal static string CodeRoleToKey(int code, string role)
        {
            string result = code.ToString();
            if (!string.IsNullOrEmpty(role))
            {
                result = result + role;
            }
            else
            {
                result = result + "Category";
            }
            return result;
        }

        internal CategoryFillCollection(int code, string role) 
            : base()
        {
            _code = code;
            _role = role;
        }

        #region ICategoryFillCollection Members

        public int Code
        {
            get { return _code; }
        }

        /// <summary>
        /// An empty role reads as "Category", so Key gives the same string that CodeRoleToKey
        /// builds for an empty role.
        /// </summary>
        public string Role
        {
            get
            {
                if (string.IsNullOrEmpty(_role))
                {
                    return "Category";
                }
                return _role;
            }
        }

        #endregion

        #region IIdentifiableObject Members

        public override string Key
        {
            get { return CodeRoleToKey(Code, Role); }
        }

        #endregion
    }
}
