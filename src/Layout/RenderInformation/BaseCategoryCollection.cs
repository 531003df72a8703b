using PritaNor.Blaise.Meta.ValueTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A readonly collection of categories that represent the values
    /// that a data field for a classification or enumeration 
    /// type can assume.
    /// </summary>
    public abstract class BaseCategoryCollection<T> : Dictionary<int, T> where T : BaseCategory
    {
        /// <summary>
        /// Method to create a particular item for this collection.
        /// </summary>
        /// <param name="code">The unique code.</param>
        /// <param name="name">The name.</param>
        /// <returns>A particular category object.</returns>

        protected abstract T CreateItem(int code, string name);

        /// <summary>
        /// The collection is filled once, here, from the field's value type. An enumeration
        /// supplies its own categories and a set supplies its member type's. Any other data type
        /// leaves the collection empty.
        /// </summary>
        internal BaseCategoryCollection(IDataValueObject field)
        {
            _owner = field;
            switch (field.ValueType.DataType)
            {
                case DataType.Enumeration: _enumType = field.ValueType as EnumerationType; break;
                case DataType.Set: _enumType = (field.ValueType as SetType).MemberType; break;
            }

            if (_enumType != null)
            {
                // Codes become dictionary keys, so a repeated code in the source categories makes
                // Add throw ArgumentException.
                foreach (PritaNor.Blaise.Meta.ValueTypes.ICategory category in _enumType.Categories)
                {
                    Add(category.Code, category.Name);
                }
            }
        }     
        #region IDataValueObject Member

        public IDataValueObject GetDataValueObject()
        {
            return _owner;
        }
        #endregion
        /// <summary>
        /// Adds a new category to the collection.
        /// </summary>
        /// <param name="code">The code for the new category.</param>
        /// <param name="name">The name for the new category.</param>
        /// <returns>The newly created category.</returns>

        public T Add(int code, string name)
        {
            // Without an underlying enumeration type, Add creates nothing and returns null. A
            // field of another type therefore keeps an empty collection.
            if (_enumType != null)
            {
                T result = CreateItem(code, name);
                base.Add(code, result);
                return result;
            }
            else
            {
                return null;
            }
        }

     

        /// <summary>
        /// Returns the text for a particular category.
        /// </summary>
        /// <param name="code">The code that identifies the category.</param>
        /// <returns>The text for the category; String.Empty when the code is not known/recognized.</returns>

        public string GetText(int code)
        {
            // An unknown code yields String.Empty instead of a KeyNotFoundException.
            return this.ContainsKey(code) ? this[code].Text : String.Empty;
        }


        /// <summary>
        /// Returns a category by its name.
        /// </summary>
        /// <param name="name">The name of the category.</param>
        /// <returns>The <see cref="BaseCategory"/>, iff it exists; null otherwise.</returns>
        public T GetCategoryByName(String name)
        {
            // This is a linear, case-insensitive scan. It returns the first match in enumeration
            // order, or null when none matches.
            return this.Values.FirstOrDefault(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns a category by its code.
        /// </summary>
        /// <param name="code">The code of the category.</param>
        /// <returns>The <see cref="Category"/>, iff it exists; null otherwise.</returns>
        public T GetCategory(int code)
        {
            T result = null;
            if (this.ContainsKey(code))
                result = this[code];
            return result;
        }
       
        /// <summary>
        /// The enumeration type underlying the collection.
        /// </summary>
         
        private EnumerationType _enumType;

        private IDataValueObject _owner;
    }
}
