/*
 * Base types for data objects that appear in expressions. DataObject always reports the
 * NamedDataObject expression kind and leaves ObjectKind to subclasses. NamedDataObject adds an
 * abstract Key used to identify objects in collections. NamedDataObjectCollection builds items
 * from meta definitions through its abstract CreateItem and finds them by name through the
 * identifiable collection's IndexOf.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
    using System;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Shared.Collections;

    public abstract class DataObject : Expression, IDataObject
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DataObject"/> class.
        /// </summary>
        protected DataObject()
        {
        }

        #endregion

        #region Properties

        public abstract NamedDataObjectKind ObjectKind { get; }

        public override ExpressionKind ExpressionKind
        {
            get
            {
                // Every data object reports this expression kind, whatever its ObjectKind.
                return ExpressionKind.NamedDataObject;
            }
        }

         #endregion
    }

    /// <summary>
    /// An data object is an object from the model which have simple (key=value) structure
    /// </summary>
    public abstract class NamedDataObject : DataObject, INamedDataObject
    {

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedDataObject"/> class.
        /// </summary>
        protected NamedDataObject()
        {
        }

        #endregion

        #region IIdentifiableObject Members

        /// <summary>
        /// Computed by each subclass; Local, for example, appends an array index in brackets.
        /// </summary>
        public abstract string Key { get; }

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        #endregion

    }


    public abstract class NamedDataObjectCollection<T> : IdentifiableCollection<T>, INamedDataObjectCollection
        where T : class, INamedDataObject
    {

        /// <summary>
        /// Null when the parameterless constructor is used; subclasses read it through ParentName.
        /// </summary>
        private string _parentName;

        /// <summary>
        /// Factory that each subclass supplies; AddItem depends on it.
        /// </summary>
        protected abstract T CreateItem(Meta.Runtime.IObjectDefinition definition, CheckMode mode);

        #region Construction

        protected internal NamedDataObjectCollection()
            : this(null)
        {
        }

        protected internal NamedDataObjectCollection(string parentName)
        {
            this._parentName = parentName;
        }

        #endregion

        public INamedDataObject AddItem(Meta.Runtime.IObjectDefinition definition, CheckMode mode)
        {
            // The new item is added through the base Add before it is returned.
            T result = CreateItem(definition, mode);
            this.Add(result);
            return result;
        }

        public virtual INamedDataObject GetItem(string name, CheckMode mode, bool mustExist)
        {
            // A name that is not found returns null, or throws ArgumentException when mustExist is
            // true.
            int index = this.IndexOf(name);
            if (index >= 0)
            {
                return this[index];
            }

            if (mustExist)
            {
                throw new ArgumentException("Invalid name " + name);
            }

            return null;
        }

        protected string ParentName
        {
            get
            {
                return _parentName;
            }
        }

    }
}
