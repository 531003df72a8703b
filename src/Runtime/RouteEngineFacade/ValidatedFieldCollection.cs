/*
 * Lazily built, name-keyed cache of validated field wrappers for one validated record. Nothing is
 * wrapped up front. GetField first looks among existing entries and, if the name is absent, asks
 * the owning record's route data record for the field, wraps it and stores it. Later calls then
 * return the same wrapper.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Runtime.Routing;


namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	internal class ValidatedFieldCollection : IdentifiableInterfaceCollection<ValidatedField, IValidatedFieldData>, IValidatedFieldCollection
	{
		#region Private Fields

		private ValidatedRecord _record;

		#endregion

		#region Constructor

		internal ValidatedFieldCollection(ValidatedRecord record) : base(new List<ValidatedField>())
		{
			this._record = record;
		}

		#endregion

		#region IValidatedFieldCollection Members

		public IValidatedFieldData GetField(string name)
		{
			int index = this.IndexOf(name);
			if (index < 0)
			{
				// A name that resolves to nothing, or to a field that is not an IRouteDataField,
				// raises ArgumentException; the guarantee helpers in ValidatedRecord swallow it.
				IRouteDataField field = this._record.Record.GetField(name) as IRouteDataField;
				if (field != null)
				{
					ValidatedField vfield = new ValidatedField(field);
					this.Add(vfield);
					return vfield;
				}
				else
				{
					throw new ArgumentException(string.Format("Invalid datafield name {0}", name));
				}
			}
			return this[index];
		}

		public IEnumerable<IFieldData> GetDataFields()
		{
			return new EnumerableConvertor<IValidatedFieldData, IFieldData>(this);
		}

		#endregion
	}
}
