/*
 * Builds a tab-strip control that shows one caption per parallel of a datamodel, with optional
 * screen-reader and tooltip texts for each parallel. Setting Definition clears and refills three
 * lists (RichTextItems, ScreenReaderTextItems and ToolTipItems) from the DatamodelDefinition's
 * parallels in order, so index n in each list belongs to the nth parallel. Setting DataObject
 * passes a LayoutModelState to State, which keeps a copy of the runtime parallels and fills the
 * slots that Definition left empty, matching them by index. Because State fills only slots that
 * already exist, Definition has to be set first for the runtime texts to appear. DataObject then
 * fills the single control-level screen-reader and tooltip definitions that are used when those
 * text sources are not bindable.
 */
namespace PritaNor.Blaise.Layout.Controls
{
	#region Using directives

	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using PritaNor.Blaise.Constants;
	using PritaNor.Blaise.Layout.Actions;
	using PritaNor.Blaise.Layout.Expressions;
	using PritaNor.Blaise.Layout.RenderInformation;
	using PritaNor.Blaise.Layout.RenderDefinition;
	using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
	using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
	using PritaNor.Blaise.Layout.TextMarkup;
	using PritaNor.Blaise.Layout.Types;
	using PritaNor.Blaise.Meta.ValueTypes;

	#endregion


	/// <summary>
	/// A ParallelTabs
	/// </summary>
	public class ParallelTabs : ItemsParseControl
	{
		#region Construction

		/// <summary>
		/// Constructs a new instance of ParallelTabs.
		/// </summary>
		public ParallelTabs() : base()
		{
			// The control cannot hold children; the flag is a plain auto-property excluded from
			// XML serialization.
			this.AllowsContent = false;
		}

		#endregion Construction

		#region InitProperties

		/// <summary>
		/// Initializes the common properties.
		/// </summary>
		protected override void InitProperties()
		{
			// The base runs first so these two explicit values replace whatever it set; the
			// ShouldSerialize...RoleNameProperty overrides below skip writing an explicit
			// "Description", compared case-insensitively.
			base.InitProperties();

			// Initial value for ScreenReaderRoleName should be "Description"
			this.ScreenReaderRoleName.SetTypedExplicit("Description");

			// Initial value for ToolTipRoleName should be "Description"
			this.ToolTipRoleName.SetTypedExplicit("Description");
		}

		#endregion InitProperties

		#region Control members

		/// <summary>
		/// Gets the kind of control.
		/// </summary>
		public override ControlKind Kind
		{
			get { return ControlKind.ParallelTabs; }
		}

		/// <summary>
		/// Active parallel name from the last state that was accepted; State compares it
		/// case-insensitively to detect a change.
		/// </summary>
		private string _activeParallelName;
		/// <summary>
		/// Copy of the last accepted parallel list; it stays null until the first non-null state,
		/// so the first state is always taken.
		/// </summary>
		private List<ParallelInfo> _parallels;
		/// <summary>
		/// Sets the state of the control.
		/// </summary>
		public LayoutModelState State
		{
			set
			{
				// The state is applied when it is non-null and either nothing was stored yet, the
				// active name differs, or the list differs under IsEqual (count, then Name and
				// CanBeActive per index). A state where only IsActive or Description changed, with
				// the same active name, is skipped.
				if (value != null && (this._parallels == null || !(StringComparer.OrdinalIgnoreCase.Equals(
					this._activeParallelName, value.ParallelName) &&
					IsEqual(this._parallels, value.ParallelInfo))))
				{
					this._activeParallelName = value.ParallelName;
					// Stores field copies of Name, Description, CanBeActive, IsActive and
					// DefinedName; RoleTexts are read from the source only during this loop.
					this._parallels = new List<ParallelInfo>();

					for (int n = 0; n < value.ParallelInfo.Count; n++)
					{
						ParallelInfo source = value.ParallelInfo[n];
						this._parallels.Add(new ParallelInfo()
						{
							Name = source.Name,
							Description = source.Description,
							CanBeActive = source.CanBeActive,
							IsActive = source.IsActive,
							DefinedName = source.DefinedName
						});

						// The state may hold more parallels than Definition produced, so index n
						// is checked against the list. A caption is filled only when Definition
						// left it empty, the text source is RoleText, and this parallel has the
						// role.
						if (n < this.RichTextItems.Count)
						{
							RichTextItem current = this.RichTextItems[n];
							if (string.IsNullOrEmpty(current.RichText.Text) &&
								this.TextSource.TypedValue == NameTextSource.RoleText &&
								source.RoleTexts.ContainsKey(this.RoleName.TypedValue))
							{
								current.RichText.Text = source.RoleTexts[this.RoleName.TypedValue];
							}
						}

						// ScreenReaderText
						if (this.IsBindable(this.ScreenReaderTextSource.TypedValue) &&
							n < this.ScreenReaderTextItems.Count && this.ScreenReaderTextItems[n] == null)
						{
							// Only null slots are filled; Definition leaves a slot null when it
							// found no single constant text. The order of preference is runtime
							// role text, then the system text, then the text expression, else an
							// empty text.
							if (source.RoleTexts.ContainsKey(this.ScreenReaderRoleName.TypedValue))
							{
								StringItem screenReaderTextItem = new StringItem()
								{
									Name = source.Name,
									Text = source.RoleTexts[this.ScreenReaderRoleName.TypedValue]
								};
								this.ScreenReaderTextItems[n] = screenReaderTextItem;
							}
							else if ((this.ScreenReaderTextSource.TypedValue ==
								TextRoleTextSource.SystemText) &&
								(this.ScreenReaderSystemText != null))
							{
								StringItem screenReaderTextItem = new StringItem()
								{
									Name = source.Name,
									Text = this.ScreenReaderSystemText.Text
								};

								this.ScreenReaderTextItems[n] = screenReaderTextItem;
							}
							else if (this.ScreenReaderTextSource.TypedValue ==
								TextRoleTextSource.TextExpression)
							{
								StringItem screenReaderTextItem = new StringItem()
								{
									Name = source.Name,
									Text = this.GetScreenReaderText()
								};

								this.ScreenReaderTextItems[n] = screenReaderTextItem;
							}
							else
							{
								// Slot n gets an empty text, so later items keep their places
								// and stay paired with their parallels.
								this.ScreenReaderTextItems[n] = new StringItem()
								{
									Name = source.Name,
									Text = string.Empty
								};
							}
						}

						// ToolTipText
						if (this.IsBindable(this.ToolTipTextSource.TypedValue) &&
							n < this.ToolTipItems.Count && this.ToolTipItems[n] == null)
						{
							// Tooltips follow the same preference order as the screen-reader
							// texts, but each one is built as a RichTextItem named after the
							// parallel.
							if (source.RoleTexts.ContainsKey(this.ToolTipRoleName.TypedValue))
							{
								RichTextItem toolTipTextItem = new RichTextItem()
								{
									Name = source.Name
								};
								toolTipTextItem.RichText.Text = source.RoleTexts[this.ToolTipRoleName.TypedValue];
								this.ToolTipItems[n] = toolTipTextItem;
							}
							else if ((this.ToolTipTextSource.TypedValue == TextRoleTextSource.SystemText) &&
								(this.ToolTipSystemText != null))
							{
								RichTextItem toolTipTextItem = new RichTextItem()
								{
									Name = source.Name
								};
								toolTipTextItem.RichText.Text = this.ToolTipSystemText.Text;
								this.ToolTipItems[n] = toolTipTextItem;
							}
							else if (this.ToolTipTextSource.TypedValue == TextRoleTextSource.TextExpression)
							{
								RichTextItem toolTipTextItem = new RichTextItem()
								{
									Name = source.Name,
									RichText = this.ToolTipText.TypedValue
								};
								this.ToolTipItems[n] = toolTipTextItem;
							}
							else
							{
								// As with the screen-reader list, slot n gets an empty tooltip,
								// so the later tooltips keep their indexes.
								this.ToolTipItems[n] = new RichTextItem()
								{
									Name = source.Name
								};
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Falls back to the datamodel name when the parallel has no name. With LocalName
		/// selected, only the part after the last dot is kept, for example "Survey.Household"
		/// becomes "Household". A dot at index 0 is left in place.
		/// </summary>
		private string ExtractName(ParallelDefinition info, string datamodelName)
		{
			string name = info.Name;
			if (String.IsNullOrEmpty(info.Name))
				name = datamodelName;

			// A null or empty name, when the datamodel name is also empty, is returned unchanged.
			if (!String.IsNullOrEmpty(name))
			{
				if (this.SelectedName.TypedValue == DisplayName.LocalName)
				{
					// With LocalName, "Survey.Household" gives "Household" and ".Household" is
					// kept whole because the dot is at index 0; "Survey." gives an empty string
					// because nothing follows the dot.
					int index = name.LastIndexOf('.');
					if (index > 0)
						name = name.Substring(index + 1);
				}
			}

			return name;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this control can have children.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if content is allowed; otherwise, <c>false</c>.
		/// </value>
		[XmlIgnore]
		public bool AllowsContent
		{
			get;
			set;
		}

		/// <summary>
		/// Determines whether the serialized property should be omitted for the 
		/// ScreenReaderRoleName property
		/// </summary>
		/// <returns>
		/// <c>true</c> if the property is unset (its default value) and should not 
		/// be serialized; otherwise, <c>false</c>.
		/// </returns>
		public override bool ShouldSerializeScreenReaderRoleNameProperty()
		{
			// Returns false only when the role name is set explicitly and
			// ScreenReaderRoleNameProperty equals "Description" in any casing, so "description" is
			// omitted as well; in every other case it returns true.
			bool serialize = true;

			/// If the property was erroneously persisted, make sure the serialization filter omits it 
			if (this.ScreenReaderRoleName.UseExplicit && StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleNameProperty, "Description"))
			{
				serialize = false;
			}

			return serialize;
		}

		/// <summary>
		/// Determines whether the serialized property should be omitted for the 
		/// ToolTipRoleName property
		/// </summary>
		/// <returns>
		/// <c>true</c> if the property is unset (its default value) and should not 
		/// be serialized; otherwise, <c>false</c>.
		/// </returns>
		public override bool ShouldSerializeToolTipRoleNameProperty()
		{
			// Same rule as the screen-reader role name, applied to ToolTipRoleNameProperty.
			bool serialize = true;

			/// If the property was erroneously persisted, make sure the serialization filter omits it 
			if (this.ToolTipRoleName.UseExplicit && StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleNameProperty, "Description"))
			{
				serialize = false;
			}

			return serialize;
		}

		/// <summary>
		/// Gets a value indicating whether this parent uses the tooltip font.
		/// </summary>
		internal override protected bool UsesToolTipFont
		{
			get
			{
				bool uses = base.UsesToolTipFont;

				// Any tooltip slot counts, including slots that Definition filled with null.
				uses |= this.ToolTipItems.Count > 0;

				return uses;
			}
		}

		#endregion Control members

		#region ObjectDefinition members

		/// <summary>
		/// Sets the Definition of the control.
		/// </summary>
		public override ObjectDefinition Definition
		{
			set
			{
				// The captions and the screen-reader and tooltip lists are cleared every time the
				// definition is set, and then filled again below.
				this.RichTextItems.Clear();
				// All three lists are cleared together so their indexes stay aligned with the
				// parallels that are added below.
				this.ScreenReaderTextItems.Clear();
				this.ToolTipItems.Clear();
				// When the value is null or of an unsupported kind, the lists stay empty and a
				// later State call has no slots to fill; Supports accepts only Datamodel.
				if (value != null && this.Supports(value.Kind))
				{
					DatamodelDefinition datamodel = value as DatamodelDefinition;
					foreach (ParallelDefinition parallelDefinition in datamodel.Parallels)
					{
						// One caption is added per parallel, in the definition's order, which sets
						// the index pairing that State relies on.
						RichTextItem current = new RichTextItem()
						{
							Name = parallelDefinition.Name
						};

						// A role-text lookup happens only with the RoleText source; otherwise
						// index stays -1 and the caption falls back to ExtractName. For example,
						// with the default Name source and LocalName selected, a parallel
						// "Survey.Household" is captioned "Household".
						int index = -1;
						if (this.TextSource.TypedValue == NameTextSource.RoleText)
							index = parallelDefinition.RoleTexts.IndexOf(this.GetRoleName());

						if (index >= 0)
							current.SetDefinedText(parallelDefinition.RoleTexts[index]);
						else
							current.RichText.Text = this.ExtractName(parallelDefinition, datamodel.Name);

						this.RichTextItems.Add(current);

						// ScreenReaderTextDefinition
						if (this.IsBindable(this.ScreenReaderTextSource.TypedValue))
						{
							// The item starts as null and is added even when nothing is found,
							// which keeps the slot in place for State to fill at runtime.
							StringItem screenReaderTextItem = null;
							// A parallel without a name takes its screen-reader text from the
							// datamodel's own role texts and name; a named parallel uses its own.
							if (string.IsNullOrEmpty(parallelDefinition.Name))
							{
								// If no name, backwards compatibility
								// for DatamodelDefinition
								int datamodelIndex = -1;

								datamodelIndex = datamodel.RoleTexts.IndexOf(this.ScreenReaderRoleName.TypedValue);
								if (datamodelIndex >= 0)
								{
									BaseTextDefinition textDef = datamodel.RoleTexts[datamodelIndex];
									// Only a definition made of exactly one ConstantTextDefinition
									// element counts as fixed text; any other shape leaves the
									// slot null so it is resolved from the runtime state.
									if (textDef != null && textDef.Elements.Count == 1)
									{
										ConstantTextDefinition constDefinition = textDef.Elements[0] as
											ConstantTextDefinition;
										if (constDefinition != null)
										{
											screenReaderTextItem = new StringItem()
											{
												Name = string.Empty,
												Text = constDefinition.Text
											};
										}
									}
								}
								else
								{
									// UseName gives the full datamodel name. SystemText only
									// creates the shared SystemText and leaves the slot null for
									// State to fill from its Text. TextExpression fills the slot
									// now only when the property is not a conditional value or an
									// expression.
									switch (this.ScreenReaderTextSourceProperty)
									{
										case TextRoleTextSource.UseName:
											screenReaderTextItem = new StringItem()
											{
												Name = string.Empty,
												Text = datamodel.Name
											};
											break;
										case TextRoleTextSource.SystemText:
											if (this.ScreenReaderSystemText == null)
											{
												// A single SystemText, keyed by ScreenReaderTextKey,
												// is created on first need and shared by all
												// parallels.
												this.ScreenReaderSystemText = new SystemText();
												this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
											}
											break;
										case TextRoleTextSource.TextExpression:
											if (!this.IsPropertyConditionalValueOrExpression(ScreenReaderTextName))
											{
												screenReaderTextItem = new StringItem()
												{
													Name = string.Empty,
													Text = this.GetScreenReaderText()
												};
											}
											break;
									}
								}
							}
							else
							{
								int index2 = -1;
								index2 = parallelDefinition.RoleTexts.IndexOf(this.ScreenReaderRoleName.TypedValue);
								if (index2 >= 0)
								{
									BaseTextDefinition textDef = parallelDefinition.RoleTexts[index2];
									if (textDef != null && textDef.Elements.Count == 1)
									{
										ConstantTextDefinition constDefinition = textDef.Elements[0] as
											ConstantTextDefinition;
										if (constDefinition != null)
										{
											screenReaderTextItem = new StringItem()
											{
												Name = parallelDefinition.Name,
												Text = constDefinition.Text
											};
										}
									}
								}
								else
								{
									switch (this.ScreenReaderTextSourceProperty)
									{
										case TextRoleTextSource.UseName:
											// Named parallels go through ExtractName, so LocalName
											// applies here, while the unnamed branch uses the
											// datamodel name unchanged.
											screenReaderTextItem = new StringItem()
											{
												Name = parallelDefinition.Name,
												Text = this.ExtractName(parallelDefinition, datamodel.Name)
											};
											break;
										case TextRoleTextSource.SystemText:
											if (this.ScreenReaderSystemText == null)
											{
												this.ScreenReaderSystemText = new SystemText();
												this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
											}
											break;
										case TextRoleTextSource.TextExpression:
											if (!this.IsPropertyConditionalValueOrExpression(ScreenReaderTextName))
											{
												screenReaderTextItem = new StringItem()
												{
													Name = parallelDefinition.Name,
													Text = this.GetScreenReaderText()
												};
											}
											break;
									}
								}
							}

							// Added even when null, so this list keeps the same length as
							// RichTextItems.
							this.ScreenReaderTextItems.Add(screenReaderTextItem);
						}

						// ToolTipText
						if (this.IsBindable(this.ToolTipTextSource.TypedValue))
						{
							// Tooltips mirror the screen-reader logic; the TextExpression case
							// checks the UseConditionalValue and UseExpression flags of
							// ToolTipText directly.
							RichTextItem toolTipTextItem = null;
							if (string.IsNullOrEmpty(parallelDefinition.Name))
							{
								// If no name, backwards compatibility
								// for DatamodelDefinition
								int datamodelIndex = -1;

								datamodelIndex = datamodel.RoleTexts.IndexOf(this.ToolTipRoleName.TypedValue);
								if (datamodelIndex >= 0)
								{
									BaseTextDefinition textDef = datamodel.RoleTexts[datamodelIndex];
									if (textDef != null && textDef.Elements.Count == 1)
									{
										ConstantTextDefinition constDefinition = textDef.Elements[0] as
											ConstantTextDefinition;
										if (constDefinition != null)
										{
											toolTipTextItem = new RichTextItem()
											{
												Name = string.Empty
											};
											toolTipTextItem.RichText.Text = constDefinition.Text;
										}
									}
								}
								else
								{
									switch (this.ToolTipTextSourceProperty)
									{
										case TextRoleTextSource.UseName:
											toolTipTextItem = new RichTextItem()
											{
												Name = string.Empty
											};
											toolTipTextItem.RichText.Text = datamodel.Name;
											break;
										case TextRoleTextSource.SystemText:
											if (this.ToolTipSystemText == null)
											{
												this.ToolTipSystemText = new SystemText();
												this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
											}
											break;
										case TextRoleTextSource.TextExpression:
											if (!this.ToolTipText.UseConditionalValue &&
												!this.ToolTipText.UseExpression)
											{
												toolTipTextItem = new RichTextItem()
												{
													Name = string.Empty,
													RichText = this.ToolTipText.TypedValue
												};
											}
											break;
									}
								}
							}
							else
							{
								int index2 = -1;
								index2 = parallelDefinition.RoleTexts.IndexOf(this.ToolTipRoleName.TypedValue);
								if (index2 >= 0)
								{
									BaseTextDefinition textDef = parallelDefinition.RoleTexts[index2];
									if (textDef != null && textDef.Elements.Count == 1)
									{
										ConstantTextDefinition constDefinition = textDef.Elements[0] as
											ConstantTextDefinition;
										if (constDefinition != null)
										{
											toolTipTextItem = new RichTextItem()
											{
												Name = parallelDefinition.Name
											};
											toolTipTextItem.RichText.Text = constDefinition.Text;
										}
									}
								}
								else
								{
									switch (this.ToolTipTextSourceProperty)
									{
										case TextRoleTextSource.UseName:
											toolTipTextItem = new RichTextItem()
											{
												Name = parallelDefinition.Name
											};
											toolTipTextItem.RichText.Text = this.ExtractName(parallelDefinition, datamodel.Name);
											break;
										case TextRoleTextSource.SystemText:
											if (this.ToolTipSystemText == null)
											{
												this.ToolTipSystemText = new SystemText();
												this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
											}
											break;
										case TextRoleTextSource.TextExpression:
											if (!this.ToolTipText.UseConditionalValue &&
												!this.ToolTipText.UseExpression)
											{
												toolTipTextItem = new RichTextItem()
												{
													Name = parallelDefinition.Name
												};
												toolTipTextItem.RichText = this.ToolTipText.TypedValue;
											}
											break;
									}
								}
							}

							// Added even when null, so index n still pairs with the nth parallel.
							this.ToolTipItems.Add(toolTipTextItem);
						}
					}

					// With a non-bindable source, one control-level text replaces the per-parallel
					// lists. The definition is reset to null first, so the DataObject setter can
					// fill it when no case below sets it.
					if (!this.IsBindable(this.ScreenReaderTextSource.TypedValue))
					{
						this.ScreenReaderTextDefinition = null;
						switch (this.ScreenReaderTextSourceProperty)
						{
							case TextRoleTextSource.UseDefinition:
							case TextRoleTextSource.Text:
							case TextRoleTextSource.UseName:
								break;
							case TextRoleTextSource.RoleText:
								this.ScreenReaderTextDefinition = datamodel.Name;
								break;
							case TextRoleTextSource.SystemTextKey:
								if (this.ScreenReaderSystemText == null)
								{
									this.ScreenReaderSystemText = new SystemText();
									this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
								}
								break;
							case TextRoleTextSource.LiteralText:
								this.SetLiteralScreenReaderTextDefinition();
								break;
						}
					}

					// Same as the screen-reader step, except that the SystemText source here sets
					// nothing and is left to the DataObject setter.
					if (!this.IsBindable(this.ToolTipTextSource.TypedValue))
					{
						this.ToolTipDefinition = null;
						switch (this.ToolTipTextSourceProperty)
						{
							case TextRoleTextSource.UseDefinition:
							case TextRoleTextSource.Text:
							case TextRoleTextSource.UseName:
							case TextRoleTextSource.SystemText:
								break;
							case TextRoleTextSource.RoleText:
								this.ToolTipDefinition = new RichText(datamodel.Name);
								break;
							case TextRoleTextSource.SystemTextKey:
								if (this.ToolTipSystemText == null)
								{
									this.ToolTipSystemText = new SystemText();
									this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
								}
								break;
							case TextRoleTextSource.LiteralText:
								this.SetLiteralToolTipDefinition();
								break;
						}
					}
				}
			}
		}

		#endregion ObjectDefinition

		#region IDataObject members

		/// <summary>
		/// Gets the kind of data object.
		/// </summary>
		public override DataKind DataKind
		{
			get { return DataKind.LayoutModelState; }
		}

		/// <summary>
		/// Sets the DataObject of the control.
		/// </summary>
		public override IDataObject DataObject
		{
			set
			{
				if (value != null)
				{
					// A value that is not a LayoutModelState becomes null, which State ignores;
					// the two text updates below still run.
					LayoutModelState instance = value as LayoutModelState;
					this.State = instance;

					// Update the ScreenReaderText
					if (!this.IsBindable(this.ScreenReaderTextSource.TypedValue) &&
						this.ScreenReaderTextDefinition == null)
					{
						// The control-level text is filled only if Definition left it null: the
						// system text first, then the expression text, unless the source is
						// UseDefinition.
						if (this.ScreenReaderSystemText != null)
						{
							this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
						}
						else if (this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.UseDefinition)
						{
							this.ScreenReaderTextDefinition = this.GetScreenReaderText();
						}
					}

					// Update the ToolTipText
					if (!this.IsBindable(this.ToolTipTextSource.TypedValue) &&
						this.ToolTipDefinition == null)
					{
						// The tooltip text from the expression is used only when its RichText is
						// already parsed.
						if (this.ToolTipSystemText != null)
						{
							this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);
						}
						else if (this.ToolTipTextSource.TypedValue != TextRoleTextSource.UseDefinition &&
							this.ToolTipText.TypedValue.IsParsed)
						{
							this.ToolTipDefinition = this.ToolTipText.TypedValue;
						}
					}
				}
			}
		}


		#endregion IDataObject members

		#region IReferenceObject members

		/// <summary>
		/// Gets or sets the relevant reference object
		/// </summary>
		[XmlIgnore]
		public ObjectReference Reference
		{
			get;
			set;
		}

		#endregion IReferenceObject members

		#region Private methods

		/// <summary>
		/// Used for change detection: only CanBeActive and Name (ignoring case) are compared, so
		/// changes to Description, IsActive or DefinedName do not count.
		/// </summary>
		private static bool IsEqual(ParallelInfo current, ParallelInfo other)
		{
			return current.CanBeActive == other.CanBeActive &&
				StringComparer.OrdinalIgnoreCase.Equals(current.Name, other.Name);
		}

		private static bool IsEqual(IList<ParallelInfo> current, IList<ParallelInfo> other)
		{
			// A count mismatch returns false without comparing items, for example 3 against 4.
			// Equal counts are compared pair by pair in order, so the same parallels in a
			// different order count as a change.
			bool equal = (current.Count == other.Count);
			for (int n = 0; equal && n < current.Count; n++)
				equal = IsEqual(current[n], other[n]);

			return equal;
		}

		#endregion

		#region Public methods

		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			// A new instance is built on each call.
			return new StyleableFontDefinition(false);
		}

		/// <summary>
		/// Indicates whether the control supports the specified kind of <see cref="ObjectDefinition"/>.
		/// </summary>
		/// <param name="kind">The kind of definition.</param>
		/// <returns>
		/// <c>True</c> if the definition is supported; otherwise <c>false</c>.
		/// </returns>
		public override bool Supports(ObjectDefinitionKind kind)
		{
			// The Definition setter depends on this check before it treats the value as a
			// DatamodelDefinition.
			return (kind == ObjectDefinitionKind.Datamodel);
		}

		#endregion

		#region Protected properties

		/// <summary>
		/// Gets the default text source.
		/// </summary>
		override protected NameTextSource DefaultTextSource
		{
			// With Name as the default, captions come from ExtractName unless the text source is
			// set to RoleText.
			get { return NameTextSource.Name; }
		}

		#endregion
	}
}
