/*
 * Check definition that owns a condition (child slot 0) and a parameter collection (slot 1), with
 * the condition resolving in the context of the parameter collection. Both children are written,
 * read and validated in that fixed order. Its type is built from the parameters as nested arrays
 * that end in Boolean. The count of base checks is the product of the parameters' index counts.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	internal class CheckDefinition : MetaDefinition, ICheckDefinition, ICheckInformation
	{
		public CheckDefinition()
		{
			condition = new Condition();
			parameters = new MetaDefinitionCollection(DefinitionStructure.Parameter);
			parameters.SetDefinitionsContext(this);
			parameters.IsObjectScopeBorder = false;
			// This overrides the context the condition setter gave it (this check) with the
			// parameter collection, so it must run after parameters is assigned.
			condition.SetDefinitionsContext(parameters);
		}

		private Condition condition
		{
			get { return _children.GetItem(0) as Condition; }
			set
			{
				_children.SetItem(0, value);
				if (value != null)
				{
					value.SetDefinitionsContext(this);
				}
			}
		}

		private MetaDefinitionCollection parameters
		{
			get { return _children.GetItem(1) as MetaDefinitionCollection; }
			set { _children.SetItem(1, value); }
		}

		public ICondition Condition
		{
			get { return condition; }
		}

		public IMetaDefinitionCollection Parameters
		{
			get { return parameters; }
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			condition.WriteXml(writer, settings);
			parameters.WriteXml(writer, settings, true);
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			// Reads in the same order that WriteXmlElements writes, and the method always reports
			// true.
			condition.ReadXml(reader);
			parameters.ReadXml(reader, true);

			return true;
		}

		public override DefinitionStructure DefinitionStructure
		{
			get { return DefinitionStructure.Check; }
		}

		public override void Validate()
		{
			base.Validate();
			ValidateChild(this.Condition, "Condition", 0);
			ValidateChild(Parameters, "Parameters", 1);
		}

		/// <summary>
		/// Builds one array level per parameter, each indexed by that parameter's type. With
		/// parameters A and B the result is an array over A of an array over B of Boolean. Past the
		/// last parameter it returns Boolean, and an entry that is not a ParameterDefinition yields
		/// null at that level.
		/// </summary>
		private IBlaiseType GetType(int index)
		{
			if (index < Parameters.Count)
			{
				ParameterDefinition parm = parameters.GetItem(index) as ParameterDefinition;
				if (parm != null)
				{
					ArrayType aType = MetaFactory.CreateBlaiseType(TypeStructure.Array) as ArrayType;
					aType.IndexType = parm.BlaiseType;
					aType.MemberType = GetType(index + 1);
					aType.SetDataModelContext(MainContext);
					aType.SetDefinitionsContext(this);

					return aType;
				}
				else
				{
					// illegal parameters
					return null;
				}
			}
			else
			{
				return MetaFactory.CreateBlaiseType(TypeStructure.Boolean);
			}
		}

		public IBlaiseType BlaiseType
		{
			get { return GetType(0); }
		}

		public int BaseCheckCount
		{
			get
			{
				// Starting at 1 makes an empty parameter list give 1. For example, index counts of
				// 3 and 4 give 12. Null entries are skipped.
				int count = 1;

				foreach (IParameterDefinition parameter in Parameters)
				{
					if (parameter != null)
					{
						count *= TypeUtils.IndexCount(parameter.BlaiseType);
					}
				}
				return count;
			}
		}

		#region Internal ICheckInformation interface

		IConditionInformation ICheckInformation.Condition
		{
			get { return condition; }
		}

		IEnumerable<IMetaDefinition> ICheckInformation.Parameters
		{
			get { return parameters; }
		}

		public IIndexType GetIndexType(int parameterIndex)
		{
			// Returns null for an out-of-range index, a non-parameter entry, or a parameter whose
			// type is missing or is not an index type.
			if (parameterIndex >= 0 && parameterIndex < parameters.Count)
			{
				IParameterDefinition parameter = parameters[parameterIndex] as IParameterDefinition;
				if (parameter != null && parameter.BlaiseType != null && parameter.BlaiseType.IsIndexType)
				{
					return parameter.BlaiseType as IIndexType;
				}
			}
			return null;
		}

		#endregion Internal ICheckInformation interface
	}
}
