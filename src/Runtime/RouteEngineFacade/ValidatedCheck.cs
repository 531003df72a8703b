/*
 * ValidatedCheck presents one route check to the rules engine: its error ident, suppression state,
 * level, fill texts, block type and index, all read from the wrapped check.
 * ValidatedCheckCollection creates these wrappers on first request for an error ident and hands
 * back the cached one on later requests.
 */
using System;
using System.Collections.Generic;

using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	/// <summary>
	/// Validated check is a type generating a check or warning
	/// </summary>
	class ValidatedCheck : PritaNor.Blaise.Runtime.RulesEngine.IValidatedCheck, IIdentifiableObject
    {
        
        IRouteBaseCheck _check;
        VariableText _variableText;

        internal ValidatedCheck(IRouteBaseCheck check)
        {
            _check = check;
        }

        #region IHasState members
        /// <summary>
        /// Returns the errorident associated with the check
        /// </summary>
        public string ErrorIdent
        {
            get { return _check.ErrorIdent; }
        }
        #endregion

        /// <summary>
        /// Read-only here: a check without a value reports false, and setting always throws.
        /// </summary>
        public bool IsSuppressed
        {
            get { return (_check.Value != null && _check.Value.IsSuppressed); }
            set { throw new NotSupportedException(); }
        }
        
		public CheckLevel CheckLevel
		{
			get
			{
				if (Value != null)
				{
					// Check maps to Hard and Signal to Soft; any other kind, or no value at all,
					// gives None.
					switch (Value.Kind)
					{
						case CheckKind.Check:
							return CheckLevel.Hard;
						case CheckKind.Signal:
							return CheckLevel.Soft;
					}
				}
				return CheckLevel.None;
			}
		}

		public IVariableText VariableText
		{
			get
			{
				// Built once from the check's fills on first access and cached for later reads.
				if (_variableText == null)
				{
					_variableText = new VariableText(_check.Fills);
				}
				return _variableText;
			}
		}

		public string BlockTypeName
		{
			get { return _check.Definition.ObjectScope.HierarchicalName; }
		}

		#region ICheckData Members

		public int CheckIndex
		{
			get
			{
				int index = -1;
				if (!string.IsNullOrEmpty(ErrorIdent))
				{
					int d = ErrorIdent.LastIndexOf('<');
					// The text between the last '<' and the final character is parsed; "Age<3>"
					// gives d = 3 and Substring(4, 1) = "3", so the index is 3. TryParse leaves 0
					// on failure, hence the reset to -1.
					if (d >= 0 && d < ErrorIdent.Length - 1 && !Int32.TryParse(ErrorIdent.Substring(d + 1, ErrorIdent.Length - (d + 2)), out index))
						index = -1;
				}
				return index;
			}
		}
		#endregion
        
		#region IIdentifiableObject Members

		public string Key
		{
			get { return Name; }
		}

		public void SetKey(string value)
		{
			throw new NotSupportedException();
		}
		#endregion

		public string Name
		{
			get { return _check.FullName; }
		}

		public ICheckValue Value
		{
			get { return _check.Value; }
		}
	}

	class ValidatedCheckCollection : IdentifiableInterfaceCollection<ValidatedCheck, IValidatedCheck>
	{
		ValidatedRecord _record;

		internal ValidatedCheckCollection(ValidatedRecord record): base(new List<ValidatedCheck>())
		{
			_record = record;
		}

		public IValidatedCheck GetCheck(string errorIdent)
		{
			int index = IndexOf(errorIdent);
			if (index < 0)
			{
				// Not cached yet, so the check is looked up in the record; a name that is not a
				// route check raises an ArgumentException.
				IRouteBaseCheck check = _record.Record.GetCheck(errorIdent) as IRouteBaseCheck;
				if (check != null)
				{
					ValidatedCheck cachecheck = new ValidatedCheck(check);
					Add(cachecheck);
					return cachecheck;
				}
				else
					throw new ArgumentException(string.Format("Invalid basecheck name {0}", errorIdent));
			}
			return this[index];
		}
	}
}
