/*
 * Runtime form of a check. It holds the condition and the parameter list taken from a model check,
 * and for an array-typed check it collects one index type per array level. Init must come before
 * AddTextsAndInvolving, which reads the stored model check and needs MetaEntity and TypeName
 * already set. Setting MetaEntity or ObjectScope passes the change on to the condition. The
 * condition's scope is the check itself, so names it resolves go through GetObject: parameters
 * first, then the enclosing scope. BaseCheckCount and ID are computed lazily and cached under a
 * shared lock.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime
{
	internal class CheckDefinition : TypedObjectScopeDefinition, IMultiModeCheckDefinition
	{
		private Condition _condition;
		private ParameterDefinitionCollection _parameters;
		private List<IIndexType>  _indexTypes;
		private Meta.Model.ICheckDefinition _oldCheck;
		private int? _baseCheckCount;
		private object _syncRoot;
		private int _id;

		public override IBaseTypeName TypeName
		{
			get { return base.TypeName; }
			protected internal set
			{
				base.TypeName = value;
				if (value != null && value.TypeStructure == TypeStructure.Array)
				{
					// Only array-typed checks get the list; AddType appends to it and so relies on
					// this setter having run with an array type first.
					_indexTypes = new List<IIndexType>();
				}
			}
		}

		internal override void AddType(IArrayType arrayType)
		{
			base.AddType(arrayType);
			_indexTypes.Add(MetaEntity.GetType(arrayType.IndexType) as IIndexType);
		}

		internal IIndexType GetIndexType(int index)
		{
			if (_indexTypes == null || index < 0)
			{
				return null;
			}
			// Past the collected levels, the base GetType(index) is called before the list is
			// read; entries are appended only by AddType.
			if (index >= _indexTypes.Count)
			{
				this.GetType(index);
			}
			return _indexTypes[index];
		}

		internal CheckDefinition() : base()
		{
			_condition = new Condition();
			_parameters = new ParameterDefinitionCollection();
			_syncRoot = new object();
			_id = -1;
		}

		public override BasePreparedMetaEntity MetaEntity
		{
			get { return base.MetaEntity; }
			set
			{
				base.MetaEntity = value;
				_condition.MetaEntity = value;
				_parameters.MetaEntity = value;
			}
		}

		public override IObjectScope ObjectScope
		{
			get { return base.ObjectScope; }
			protected internal set
			{
				base.ObjectScope = value;
				_condition.ObjectScope = this;
			}
		}

		internal void Init(Meta.Model.ICheckDefinition oldCheck, string hierarchicalName)
		{
			_oldCheck = oldCheck;
		}

		internal void AddTextsAndInvolving()
		{
			_condition.Init(_oldCheck.Condition);
			if (_oldCheck.Parameters.Count > 0)
			{
				// Parameters are set up only when the model check has any, and they are tied to
				// the check's array type.
				_parameters.Init(_oldCheck.Parameters, MetaEntity.GetType(this.TypeName) as IArrayType);
			}
			_condition.AddTextsAndInvolving();
		}

		public ICondition Condition
		{
			get { return _condition; }
		}

		public override ObjectStructure ObjectStructure
		{
			get { return ObjectStructure.Check; }
		}

		public ITypeName ExpressionType
		{
			get { return new SystemTypeName(TypeStructure.Boolean); }
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			_condition.WriteXml(writer);
			_parameters.WriteXml(writer);
		}

		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			_condition.ReadXml(reader);
			_parameters.ReadXml(reader);
		}

		public IParameterDefinitionCollection Parameters
		{
			get { return _parameters; }
		}

		public override TypedObjectInformation GetObjectInformation(int index)
		{
			return new CheckInformation(this, index);
		}

		public ITextCollection Texts
		{
			get { return _condition.Texts; }
		}

		public int? BaseCheckCount
		{
			get
			{
				if (_indexTypes != null)
				{
					if (_baseCheckCount.HasValue)
					{
						return _baseCheckCount;
					}

					// The value is tested again under the lock. A null result is not cached, so
					// later calls compute it again.
					lock (_syncRoot)
					{
						if (_baseCheckCount.HasValue)
						{
							return _baseCheckCount;
						}

						if (IndexType.MaxIndex.HasValue)
						{
							int? nextBaseCheckCount = (GetItemInformation() as ICheckInformation).BaseCheckCount;
							if (nextBaseCheckCount.HasValue)
							{
								// Number of index values times the count of one item: for MinIndex
								// 1, MaxIndex 5 and an item count of 3 this gives (5 + 1 - 1) * 3
								// = 15.
								_baseCheckCount = ((((IndexType.MaxIndex.Value + 1) - IndexType.MinIndex) * nextBaseCheckCount));
								return _baseCheckCount;
							}
						}

						return null;
					}
				}
				// A non-array check counts as one.
				return 1;
			}
		}

		internal IIndexType IndexType
		{
			get { return GetIndexType(0); }
		}

		public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
			if (kind == ChecksumKind.Rules)
			{
				_condition.UpdateChecksum(checksum);
			}
		}

		public IRoleTextsCollection RoleTexts
		{
			get { return _condition.RoleTexts; }
		}

		public IModeRoleTextsCollection ModeRoleTexts
		{
			get { return _condition.ModeRoleTexts; }
		}

		public int ID
		{
			get
			{
				// The -1 set by the constructor means the ID has not yet been fetched from the
				// scope's object collection.
				if (_id < 0)
				{
					lock (_syncRoot)
					{
						_id = (((ObjectCollection) ObjectScope.Objects).GetCheckID(this));
					}
				}
				return _id;
			}
		}

		public string HierarchicalName
		{
			get { return ObjectScope != null ? ObjectScope.HierarchicalName : String.Empty; }
		}

		public ObjectScopeKind Kind
		{
			get { return ObjectScopeKind.Check; }
		}

		/// <summary>
		/// A check holds no objects of its own besides its parameters; the enclosing scope's are
		/// given, as GetObject falls back to it.
		/// </summary>
		public IObjectCollection Objects
		{
			get { return ObjectScope.Objects; }
		}

		/// <summary>
		/// A check has no statements.
		/// </summary>
		public Statements.IStatementCollection Statements
		{
			get { return null; }
		}

		public IObjectDefinition GetObject(ObjectStructure kind, string name)
		{
			IObjectDefinition result = null;
			// Only parameter lookups are answered here. A miss, or any other kind, goes to the
			// enclosing scope, and with no scope the result is null.
			if (kind == Runtime.ObjectStructure.Parameter)
			{
				int index = _parameters.IndexOf(name);
				if (index >= 0)
				{
					result = _parameters[index];
				}
			}
			if (result == null && ObjectScope != null)
			{
				result = ObjectScope.GetObject(kind, name);
			}
			return result;
		}
	}
}
