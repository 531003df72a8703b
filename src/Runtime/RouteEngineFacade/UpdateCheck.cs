/*
 * UpdateCheck exposes one check of a data record as ICheckData, keyed by the check's full name.
 * UpdateCheckCollection keeps the checks a caller marks for an update: adding a name finds the
 * check in the record, reuses an existing entry with that name, and sets the check value's
 * IsSuppressed flag; clearing resets that flag on every entry before emptying the list.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class UpdateCheck : ICheckData, IIdentifiableObject
    {
        IBaseCheck _check;

        internal UpdateCheck(IBaseCheck check)
        {
            _check = check;
        }

        #region IIdentifiableObject Members

        /// <summary>
        /// Key and Name both return the check's full name, and SetKey refuses changes, so an
        /// entry's identity is fixed once created.
        /// </summary>
        public string Key { get { return _check.FullName; } }
        public void SetKey(string value) { throw new NotSupportedException(); }

        #endregion

        public ICheckValue Value { get { return _check.Value; } }

        public string Name { get { return _check.FullName; } }
    }

    internal class UpdateCheckCollection: IdentifiableInterfaceCollection<UpdateCheck, ICheckData>, IUpdateCheckCollection
    {
        IDataRecord _record;

        internal UpdateCheckCollection(IDataRecord record): base(new List<UpdateCheck>()) 
        {
            _record = record;
        }

        public override void Clear()
        {
            // Suppression is undone before removal so no check in the record stays suppressed
            // after the collection forgets it.
            foreach (UpdateCheck uc in this.Items)
                if (uc.Value != null)
                    uc.Value.IsSuppressed = false;
            base.Clear();
        }

        public ICheckData Add(string name)
        {
            IBaseCheck check = _record.GetCheck(name) as IBaseCheck;
            UpdateCheck updatecheck;
            // Adding the same name twice returns the first entry and suppresses its value again,
            // so the collection holds at most one entry per name.
            int index = IndexOf(name);
            if (index < 0)
            {
                updatecheck = new UpdateCheck(check);
                this.Add(updatecheck);
            }
            else
                updatecheck = this.Items[index];
            if (updatecheck.Value != null)
                updatecheck.Value.IsSuppressed = true;
            return updatecheck;
        }

        IBaseCheck GetCheck(string name)
        {
            return _record.GetCheck(name) as IBaseCheck;
        }


        #region IUpdateCheckCollection Members

        /// <summary>
        /// Only the name-based Add is supported; the kind and value overload of the interface
        /// always throws.
        /// </summary>
        public ICheckData Add(string name, CheckKind kind, bool value)
        {
            throw new NotSupportedException();
        }

        #endregion

        // used in Datasessions to check if data has to be saved at all
        public bool ContainsData { get { return this.Count > 0; } }
    }
}
