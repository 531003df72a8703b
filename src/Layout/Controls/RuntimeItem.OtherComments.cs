/*
 * Represents one runtime layout item as a container control: a grid shape built from Column and
 * Row lists, an IsRelevant flag that may hold an expression, a list of child controls, and an
 * optional ObjectReference. The three settings live in the base class property store under the
 * Name constants, and the typed getters look them up there by those names. Assigning Definition
 * derives the Reference for the kinds that point at a field, category, special answer or field
 * property, and marks it for XML output. The ShouldSerialize methods follow the XmlSerializer
 * naming rule, so default values stay out of the XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;
using System.Collections;
using PritaNor.Blaise.Layout.RenderDefinition;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// control that represents an item at runtime, like a page or a group
	/// </summary>
	public class RuntimeItem : ControlContainer, IHaveObjectReference
	{
		/// <summary>
		/// Each name is both the key in the property store and the XML element or attribute name,
		/// so renaming one changes the file format.
		/// </summary>
		internal const string ColumnsName = "Columns";
		internal const string RowsName = "Rows";
		internal const string IsRelevantName = "IsRelevant";

		/// <summary>
		/// Created once in the constructor with this item as Parent; the serializer fills it
		/// through the Items getter because there is no setter.
		/// </summary>
		private BaseControlCollection _items;
		/// <summary>
		/// Holds the last non-null definition assigned; null assignments are ignored, so Definition
		/// can replace it but never clear it.
		/// </summary>
		private ObjectDefinition _definition;

		/// <summary>
		/// is this runtimeitem inside a template (or is it for fielddefinition or propdefinition)
		/// </summary>
		private bool _insideChoice;

		public RuntimeItem()
		{
			_insideChoice = false;
			_items = new BaseControlCollection(true, ControlRestrictionMode.None) { Parent = this };
		}

		/// <summary>
		/// Registers the three settings after the base ones. None can be styled or take a
		/// conditional value, and only IsRelevant, which defaults to true, may be an expression.
		/// </summary>
		protected override void InitProperties()
		{
			base.InitProperties();
			
			AddProperty(ColumnsName, new CloneablePropertiesObjectListProperty<Column>() { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false });
			AddProperty(RowsName, new CloneablePropertiesObjectListProperty<Row>() { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false });
			
			AddProperty(IsRelevantName, new Property<bool>(true) { IsStyleable = false, IsExpressionAllowed = true, IsConditionalValueAllowed = false });
			
		}

		public override ControlKind Kind
		{ 
			get 
			{ 
				return ControlKind.RuntimeItem; 
			} 
		}

		/// <summary>
		/// The as cast yields null if the property stored under this name has another type.
		/// </summary>
		public CloneablePropertiesObjectListProperty<Column> Columns
		{
			get { return GetProperty(ColumnsName, true) as CloneablePropertiesObjectListProperty<Column>; }
		}

		/// <summary>
		/// On read, the deserialized list goes through SetTypedExplicit, so the property object
		/// registered in InitProperties is kept.
		/// </summary>
		[XmlArrayItem("Column", typeof(Column)), XmlArray(ElementName = ColumnsName)]
		public CloneablePropertiesObjectList<Column> ColumnsProperty
		{
			get { return Columns.TypedValue; }
			set { Columns.SetTypedExplicit(value); }
		}

		public bool ShouldSerializeColumnsProperty()
		{
			return ShouldColumnsBeSerialized(Columns.TypedValue);
		}

		/// <summary>
		/// Returns true as soon as one column reports a value worth writing. An empty list gives
		/// false, so the Columns array is left out and ColumnCount carries the size instead.
		/// </summary>
		internal static bool ShouldColumnsBeSerialized(IEnumerable<Column> list)
		{
			foreach (var c in list)
			{
				if (c.ShouldSerializeValueAsString())
					return true;
			}
			return false;
		}

		public CloneablePropertiesObjectList<Column> GetColumns()
		{
			return Columns.TypedValue;
		}

		public CloneablePropertiesObjectListProperty<Row> Rows
		{
			get { return GetProperty(RowsName, true) as CloneablePropertiesObjectListProperty<Row>; }
		}

		[XmlArray(ElementName = RowsName), XmlArrayItem("Row", typeof(Row))]
		public CloneablePropertiesObjectList<Row> RowsProperty
		{
			get { return Rows.TypedValue; }
			set { Rows.SetTypedExplicit(value); }
		}

		public bool ShouldSerializeRowsProperty()
		{
			return ShouldRowsBeSerialized(Rows.TypedValue);
		}

		/// <summary>
		/// Uses the same rule as for columns: the Rows array is written only if some row has a
		/// value to write.
		/// </summary>
		internal static bool ShouldRowsBeSerialized(IEnumerable<Row> list)
		{
			foreach (var r in list)
			{
				if (r.ShouldSerializeValueAsString())
					return true;
			}
			return false;
		}

		public CloneablePropertiesObjectList<Row> GetRows()
		{
			return Rows.TypedValue;
		}

		public Property<bool> IsRelevant
		{
			get { return GetProperty(IsRelevantName, true) as Property<bool>; }
		}

		/// <summary>
		/// Gives the string form of IsRelevant for the XML attribute; text read back is passed to
		/// SetValue.
		/// </summary>
		[XmlAttribute(AttributeName = IsRelevantName)]
		public string IsRelevantProperty
		{
			get { return IsRelevant.ToString(); }
			set { IsRelevant.SetValue(value); }
		}

		/// <summary>
		/// The attribute is written only when the flag is held as an expression, so a plain value
		/// is not written.
		/// </summary>
		public bool ShouldSerializeIsRelevantProperty()
		{
			return IsRelevant.UseExpression;
		}


		[XmlAttribute("RowCount")]
		public int RowCount
		{
			get
			{
				// An empty list still reports one row, so 0 rows gives 1 and 3 rows give 3.
				return Math.Max(1, Rows.TypedValue.Count);
			}
			set
			{
				// The count is not stored here. The setter passes it with the row list to
				// Grid.SetRowCount, and the getter recomputes it from the list.
				Grid.SetRowCount(Rows.TypedValue, value);
			}
		}

		public bool ShouldSerializeRowCount()
		{
			// The attribute stands in for the Rows array. Three rows without values write
			// RowCount="3" and no array, and if any row has a value the array is written and the
			// count is left out. A single row writes neither.
			return RowCount > 1 && !ShouldSerializeRowsProperty();
		}

		[XmlAttribute("ColumnCount")]
		public int ColumnCount
		{
			get
			{
				return Math.Max(1, Columns.TypedValue.Count);
			}
			set
			{
				Grid.SetColumnCount(Columns.TypedValue, value);
			}
		}

		public bool ShouldSerializeColumnCount()
		{
			// Mirrors ShouldSerializeRowCount: the count is written only above one column and only
			// when the Columns array itself is not written.
			return ColumnCount > 1 && !ShouldSerializeColumnsProperty();
		}

		/// <summary>
		/// Items
		/// </summary>
		[XmlArrayItem(typeof(Button)),
		XmlArrayItem(typeof(CategoryButton)),
		XmlArrayItem(typeof(CategoryCheckBox)),
		XmlArrayItem(typeof(CategoryRadioButton)),
		XmlArrayItem(typeof(CategoryText)),
		XmlArrayItem(typeof(Ellipse)),
		XmlArrayItem(typeof(ErrorText)),
		XmlArrayItem(typeof(FieldText)),
		XmlArrayItem(typeof(Grid)),
		XmlArrayItem(typeof(GroupText)),
		XmlArrayItem(typeof(Hyperlink)),
		XmlArrayItem(typeof(Label)),
		XmlArrayItem(typeof(LanguageSelector)),
		XmlArrayItem(typeof(Line)),
		XmlArrayItem(typeof(Panel)),
		XmlArrayItem(typeof(ParallelTabs)),
		XmlArrayItem(typeof(Rectangle)),
		XmlArrayItem(typeof(DataValueArea)),
		XmlArrayItem(typeof(DatamodelText)),
		XmlArrayItem(typeof(ResponseValueArea)),
		XmlArrayItem(typeof(ContentArea)),
		XmlArrayItem(typeof(PageIndex)),

		XmlArrayItem(typeof(SpecialAnswersArea)),
		XmlArrayItem(typeof(RowHeadersArea)),
		XmlArrayItem(typeof(ColumnHeadersArea)),
		XmlArrayItem(typeof(IndexArea)),
		XmlArrayItem(typeof(TableRowsArea)),
		XmlArrayItem(typeof(AnswerListArea)),
		XmlArrayItem(typeof(ParallelsArea)),
		XmlArrayItem(typeof(IndexItemsArea)),
		XmlArrayItem(typeof(FieldPropertiesArea)),
		XmlArrayItem(typeof(FieldPropertiesAnswerListArea)),

		XmlArrayItem(typeof(ParallelButton)),
		XmlArrayItem(typeof(TimeControl)),
		XmlArrayItem(typeof(SpecialAnswerText)),
		XmlArrayItem(typeof(SpecialAnswerCheckBox)),
		XmlArrayItem(typeof(StringTextBox)),
		XmlArrayItem(typeof(SpecialAnswerButton)),
		XmlArrayItem(typeof(SpecialAnswerRadioButton)),
		XmlArrayItem(typeof(SuppressButton)),
		XmlArrayItem(typeof(IndexItemButton)),
		XmlArrayItem(typeof(GroupErrorText)),
		XmlArrayItem(typeof(PageErrorText)),
		XmlArrayItem(typeof(GroupSuppressButton)),
		XmlArrayItem(typeof(PageSuppressButton)),
		XmlArrayItem(typeof(RuntimeGrid)),

		XmlArrayItem(typeof(InvolvedFieldsControl)),
		XmlArrayItem(typeof(GroupInvolvedFieldsControl)),
		XmlArrayItem(typeof(PageInvolvedFieldsControl)),

		XmlArrayItem(typeof(TableControl)),

		XmlArrayItem(typeof(RuntimeChoice)),
		XmlArrayItem(typeof(LanguagesArea)),
		XmlArrayItem(typeof(LanguageButton)),
		XmlArrayItem(typeof(TableRowControl)),
		XmlArrayItem(typeof(ClassificationControl)),
		XmlArrayItem(typeof(DateControl)),
		XmlArrayItem(typeof(ResponseRadioButton)),
		XmlArrayItem(typeof(NumberTextBox)),
		XmlArrayItem(typeof(LookupControl)),
		XmlArrayItem(typeof(InputControl)),
		XmlArrayItem(typeof(VideoControl)),
		XmlArrayItem(typeof(AudioControl)),
		XmlArrayItem(typeof(ImageControl)),
		XmlArrayItem("UnknownControl", typeof(BaseControl))]
		public BaseControlCollection Items { get { return _items; } }

		public ObjectDefinition Definition
		{
			get { return _definition; }
			set
			{
				// A null value leaves both Definition and Reference unchanged.
				if (value != null)
				{
					// Only the referencing kinds build a new Reference and set the serialization
					// flag; other kinds just store the definition. A later definition of a
					// non-referencing kind does not clear an earlier Reference or the flag.
					switch (value.Kind)
					{
						case ObjectDefinitionKind.OpenAnswer:
							break;
						case ObjectDefinitionKind.Category:
							{
								// Expects a Category-kind value to be a CategoryDefinition;
								// otherwise the as cast gives null and the next line throws.
								var category = value as CategoryDefinition;

								Reference = new CategoryReference { Code = category.Code, FieldName = category.FieldName };
								_insideChoice = true;
							}
							break;
						case ObjectDefinitionKind.CalculatedAnswer:
							break;
						case ObjectDefinitionKind.SpecialAnswer:
							{
								var sac = value as SpecialAnswerDefinition;

								Reference = new SpecialAnswerReference { FieldName = sac.FieldName, SpecialAnswer = sac.Name };
								_insideChoice = true;
							}
							break;
						case ObjectDefinitionKind.Value:
							break;
						case ObjectDefinitionKind.Field:
							{
								var fd = value as FieldDefinition;

								Reference = new FieldReference { FieldName = fd.Name };
								_insideChoice = true;
								_definition = value;
							}
							break;
						case ObjectDefinitionKind.FieldProperty:
							{
								var fpd = value as FieldPropertyDefinition;

								// Names both the owning field, taken from Parent, and the property
								// itself.
								Reference = new FieldPropertyReference { FieldName = fpd.Parent.Name, FieldPropertyName = fpd.Name };
								_insideChoice = true;
							}
							break;
						case ObjectDefinitionKind.FieldPropertyCategory:
							{
								var fpcd = value as FieldPropertyCategoryDefinition;

								// Walks two levels up, from the category to its field property and
								// then to that property's parent field, to fill all three names.
								Reference = new FieldPropertyCategoryReference { Code = fpcd.Code, FieldPropertyName = fpcd.FieldProperty.Name, FieldName = fpcd.FieldProperty.Parent.Name };
								_insideChoice = true;
							}
							break;
					}
					// Stores every non-null value, including the kinds handled above.
					_definition = value;
				}
			}
		}

		/// <summary>
		/// Maps element names to concrete reference types for XML. ActiveFieldReference and
		/// InterviewStateReference can be read back, but the Definition setter never creates them.
		/// </summary>
		[XmlElement("ActiveFieldReference", typeof(ActiveFieldReference)),
		XmlElement("CategoryReference", typeof(CategoryReference)),
		XmlElement("FieldReference", typeof(FieldReference)),
		XmlElement("FieldPropertyCategoryReference", typeof(FieldPropertyCategoryReference)),
		XmlElement("FieldPropertyReference", typeof(FieldPropertyReference)),
		XmlElement("InterviewStateReference", typeof(InterviewStateReference)),
		XmlElement("SpecialAnswerReference", typeof(SpecialAnswerReference))]
		public ObjectReference Reference { get; set; }

		/// <summary>
		/// Reference is written only after Definition has been given a referencing kind. A
		/// Reference read from XML or set directly is not written back unless that happens.
		/// </summary>
		public bool ShouldSerializeReference()
		{
			return _insideChoice;
		}

		public override IEnumerable<BaseControl> GetChildren()
		{
			return Items;
		}

		/// <summary>
		/// Reports the clamped count, so the result is at least one even when the list is empty.
		/// </summary>
		public override int GetColumnCount()
		{
			return ColumnCount;
		}

		public override int GetRowCount()
		{
			return RowCount;
		}

		/// <summary>
		/// Swaps a child in place, keeping its position. A null newChild removes the placeholder
		/// instead, and a placeholder that is not a child is ignored.
		/// </summary>
		public override void Replace(BaseControl placeholder, BaseControl newChild)
		{
			if (newChild == null)
				Items.Remove(placeholder);
			else
			{
				int index = Items.IndexOf(placeholder);
				if (index >= 0)
					Items[index] = newChild;
			}
		}

		/// <summary>
		/// Copies base state first, then appends a clone of each child to the target. Children the
		/// target already has are kept, and no children are copied if the target is not a
		/// RuntimeItem.
		/// </summary>
		public override void CopyTo(BaseControl target, bool insideTemplate = false)
		{
			base.CopyTo(target, insideTemplate);
			RuntimeItem runtimeItem = target as RuntimeItem;
			if (runtimeItem != null)
			{
				// insideTemplate is passed on to each child's Clone.
				foreach (var item in Items)
				{
					runtimeItem.Items.Add(item.Clone(insideTemplate));
				}
			}
		}
	}
}
