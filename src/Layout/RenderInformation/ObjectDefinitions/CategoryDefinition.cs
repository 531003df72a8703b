/*
 * Represents one answer category of a field, copying its name and code from a metadata category
 * and always reporting the Category kind. Name and Code serialize as XML attributes while Parent
 * is skipped, so a deserialized instance has no parent until internal code assigns one.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	/// <summary>
	/// A category belonging to a field; the Parent is set internally and left out of serialization.
	/// </summary>
	public class CategoryDefinition : BaseCategoryDefinition
	{
		#region Private fields
		private string _name;
		private FieldDefinition _parent;
		private int _code;
		#endregion

		public CategoryDefinition()
		{
		}
		/// <summary>
		/// Copies only the name and code; Parent is not set here and stays null until the internal
		/// setter assigns it.
		/// </summary>
		public CategoryDefinition(Meta.ValueTypes.Category category)
		{
			if (category == null)
			{
				throw new ArgumentNullException("category");
			}
			this.Name = category.Name;
			this.Code = category.Code;
		}

		#region Overridden methods

		#region Public Properties
		[DisallowInExpression()]
		public override ObjectDefinitionKind Kind
		{
			get { return ObjectDefinitionKind.Category; }
		}

		[XmlAttribute()]
		public override int Code
		{
			get { return this._code; }
			set { this._code = value; }
		}
		[XmlIgnore()]
		public override FieldDefinition Parent
		{
			get { return this._parent; }
			internal set { this._parent = value; }
		}
		[XmlAttribute()]
		public override string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}
		#endregion

		#endregion
	}
}
