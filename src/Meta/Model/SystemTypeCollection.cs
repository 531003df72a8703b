/*
 * Builds a fixed table of three enumeration types by name when constructed and exposes it for
 * lookup and enumeration only. Names are compared ignoring case, so "tboolean" finds TBoolean and
 * "formstatus" finds FORMSTATUS.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Gives access to the language's build-in types.
    /// This class is not intended for client use. 
    /// </summary>
    class SystemTypeCollection: ISystemTypeCollection
    {
        Dictionary<string, IBlaiseType> _types;

        #region Constructors

        internal SystemTypeCollection()
            #region Implementation
        {
            _types = new Dictionary<string,IBlaiseType>(StringComparer.OrdinalIgnoreCase);

            EnumerationType editType = new EnumerationType(true);
            AddCategories(editType, SystemContext.editTypeValues);
            Add("EditType", editType);
            editType.Validate();

            EnumerationType formStatus = new EnumerationType(true);
            AddCategories(formStatus, SystemContext.formStatuses);
            formStatus.Validate();
            Add("FORMSTATUS", formStatus);

            EnumerationType boolType = new EnumerationType(true);
            // TBoolean gets explicit codes, with false as 0 and true as 1.
            AddCategory(boolType, "false", 0);
            AddCategory(boolType, "true", 1);
            Add("TBoolean", boolType);
        }

        #endregion

        static void AddCategories( EnumerationType et, string[] names )
            #region Implementation
        {
            // Categories are added in array order, walking the array's own lower to upper bound.
            for (int i=names.GetLowerBound(0); i <= names.GetUpperBound(0); i++)
                et.Categories.Add(names[i]);
        }

        #endregion

        static void AddCategory(EnumerationType et, string name, int code)
            #region Implementation
        {
            IBaseCategory c = et.Categories.Add(name);
            c.DefinedCode = code;
        }
        #endregion

        void Add(string name, BlaiseType t)
            #region Implementation
        {
            // Dictionary.Add throws on a duplicate name, including one that differs only in case.
            _types.Add(name, t);
        }

        #endregion

        #endregion

        #region ISystemTypes Members

        public int Count
        #region Implementation

        {
            get
            {
                return _types.Count;
            }
        }

        #endregion


        public IBlaiseType this[string name]
        #region Implementation

        {
            get
            {
                // An unknown name throws KeyNotFoundException; ContainsType can be used to check
                // first.
                return _types[name];
            }
        }

        #endregion


        public IEnumerator<KeyValuePair<string, IBlaiseType>> GetEnumerator()
        #region Implementation

        {
            return _types.GetEnumerator();
        }

        #endregion


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        #region Implementation

        {
            return _types.GetEnumerator();
        }

        #endregion


        public bool ContainsType(string name)
        #region Implementation

        {
            return _types.ContainsKey(name);
        }

        #endregion

        #endregion
    }
}
