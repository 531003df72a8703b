using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Shared;
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A category from a classification type or enumeration type.
    /// </summary>
    public abstract class BaseCategory : NamedDataObject, ICategory
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="BaseCategory"/> class.
        /// </summary>
        /// <param name="code">The code of the category.</param>
        /// <param name="name">The name of the category.</param>
        /// <param name="owner">The object that owns the category.</param>
        internal BaseCategory(int code, string name, IDataValueObject owner)
        {
            // The owner is kept so GetDataValueObject can return it. For a Category it is a
            // DataField, and for a FieldPropertyCategory it is a FieldProperty.
            _code = code;
            Name = name;
            // Role keys are compared ordinal and case-insensitive, so "category" and "Category"
            // address the same text.
            _roleTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            _owner = owner;
        }

        #region IDataValueObject Member

        public IDataValueObject GetDataValueObject()
        {
            return _owner;
        }
        #endregion

        /// <summary>
        /// Gets the code of the category.
        /// </summary>
        public int Code
        {
            get { return _code; }
        }

        /// <summary>
        /// Gets the text for the category.
        /// </summary>  
        /// <remarks>
        /// The category text is retrieved in the following order:
        /// 1. category text for role "Category" (if present).
        /// 2. category name;
        /// </remarks>
        public string Text
        {
            get
            {
                // Name is used only when no "Category" role text exists. An empty role text still
                // replaces the name.
                string text = Name;
                if (RoleTexts.ContainsKey("Category"))
                    text = this.GetRoleText("Category");
                return text;
            }
            set
            {
                // A null assignment is ignored and does not remove the role text. Once set through
                // this setter, Text no longer falls back to Name.
                if (value != null)
                {
                    _roleTexts["Category"] = value;
                }
            }

        }


        /// <summary>
        /// Gets the text collection of the object.
        /// </summary>
        [DisallowInExpression]
        public Dictionary<string, string> RoleTexts
        {
            get
            {
                return _roleTexts;
            }
        }

        /// <summary>
        /// Gets the text for role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>The role text if it exists; string.Empty otherwise.</returns>
        [AllowInExpression]
        public string GetRoleText(string role)
        {
            string result = String.Empty;
            // A null or empty role returns String.Empty before the lookup. This matters because a
            // dictionary lookup with a null key throws.
            if (!String.IsNullOrEmpty(role) && this.RoleTexts.ContainsKey(role))
                result = this.RoleTexts[role];
            return result;
        }

        /// <summary>
        /// Returns a value indicating whether role text exists.
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        [AllowInExpression]
        public bool RoleTextExists(string role)
        {
            return (!String.IsNullOrEmpty(role) && this.RoleTexts.ContainsKey(role));
        }

        /// <summary>
        /// Gets a value indicating whether the category is selected as the answer of its owner:
        /// the code of an answered enumeration, or one of the codes of an answered set.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                IDataValue value = _owner.DataValue;
                return (value is ISetValue) ? (value as ISetValue).Contains(_code)
                    : (value is IEnumerationValue) && value.AnswerStatus == AnswerStatus.Response && (value as IEnumerationValue).Value == _code;
            }
        }

        private int _code;
        private Dictionary<string, string> _roleTexts;

        private IDataValueObject _owner;
    }
}
