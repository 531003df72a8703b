/*
 * Wraps a CheckDefinition for use within a prepared datamodel view. Most members are forwarded to
 * the definition, but MetaEntity reports the view and ObjectScope reports the scope given at
 * construction. The condition is wrapped the same way, in a ConditionView built on first access,
 * and Texts and RoleTexts read from that wrapper. Per-level information comes from
 * CheckInformationView objects that call back into this view.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
	internal class CheckDefinitionView : ICheckDefinition, IIdentifiableObject
	{
		private CheckDefinition _definition;
		private PreparedDatamodelView _datamodelView;
		private ConditionView _conditionView;
		private IObjectScope _scope;

		internal CheckDefinitionView(CheckDefinition definition, PreparedDatamodelView datamodelView, IObjectScope scope)
		{
			_definition = definition;
			_datamodelView = datamodelView;
			_scope = scope;
		}

		public string Name
		{
			get { return _definition.Name; }
		}

		public ObjectStructure ObjectStructure
		{
			get { return _definition.ObjectStructure; }
		}

		public IBasePreparedMetaEntity MetaEntity
		{
			get { return _datamodelView; }
		}

		public IBaseTypeName TypeName
		{
			get { return _definition.TypeName; }
		}

		public IBaseTypeName GetType(int index)
		{
			return _definition.GetType(index);
		}

		internal IIndexType GetIndexType(int index)
		{
			return _definition.GetIndexType(index);
		}

		public ITypedObjectInformation GetItemInformation()
		{
			if (this.TypeName.TypeStructure == TypeStructure.Array)
			{
				// Level 0 describes the items of the outermost array; a non-array check has no
				// item information.
				return GetObjectInformation(0);
			}

			return null;
		}

		public ITypedObjectInformation GetObjectInformation(int index)
		{
			return new CheckInformationView(this, index);
		}

		public IParameterDefinitionCollection Parameters
		{
			get { return _definition.Parameters; }
		}

		public ICondition Condition
		{
			get
			{
				if (_conditionView == null)
				{
					_conditionView = new ConditionView(_definition.Condition as Condition, _datamodelView, this.ObjectScope);
				}
				return _conditionView;
			}
		}

		public ITextCollection Texts
		{
			get { return Condition.Texts; }
		}

		public IRoleTextsCollection RoleTexts
		{
			get { return Condition.RoleTexts; }
		}

		public int? BaseCheckCount
		{
			get { return _definition.BaseCheckCount; }
		}

		public int ID
		{
			get { return _definition.ID; }
		}

		public IObjectScope ObjectScope
		{
			get { return _scope; }
		}

		public string HierarchicalName
		{
			get { return _definition.HierarchicalName; }
		}

		public ObjectScopeKind Kind
		{
			get { return _definition.Kind; }
		}

		public IObjectCollection Objects
		{
			get { return _definition.Objects; }
		}

		public IStatementCollection Statements
		{
			get { return _definition.Statements; }
		}

		public IObjectDefinition GetObject(ObjectStructure kind, string name)
		{
			return _definition.GetObject(kind, name);
		}

		public string Key
		{
			get
			{
				return this.Name;
			}
		}

		public void SetKey(string value)
		{
			// The key follows from the definition's name.
			throw new NotSupportedException();
		}

		internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
		{
			// The checksum covers the name, then the type, then, for Rules only, the condition.
			checksum.Next(Name);
			BaseTypeName baseTypeName = TypeName as BaseTypeName;
			// A type local to this view's entity is resolved and its own content hashed, while any
			// other type name hashes itself against the view. A local type that does not implement
			// IUpdateChecksum adds nothing.
			if (baseTypeName.IsLocalTypeName(this.MetaEntity))
			{
				IUpdateChecksum localType = MetaEntity.GetType(this.TypeName) as IUpdateChecksum;
				if (localType != null)
				{
					localType.UpdateChecksum(checksum, kind, false, _datamodelView);
				}
			}
			else
			{
				baseTypeName.UpdateChecksum(checksum, kind, _datamodelView);
			}
			// The condition is read through the lazily built ConditionView.
			if (kind == ChecksumKind.Rules)
			{
				(this.Condition as ConditionView).UpdateChecksum(checksum);
			}
		}
	}
}
