/*
 * Defines an abstract text control whose screen reader text and tooltip each come from a
 * GeneralTextSource: empty, literal markup, or a named text key. The two source properties decide
 * which inherited text or key properties may be edited, and they drive a two-phase definition
 * build. InitializeDefinition resets both definitions and either fills them from markup or stores
 * a SystemText for a named key. FinalizeDefinition, which runs afterwards, turns a stored
 * SystemText into the final definition or falls back to the markup value. The resource overrides
 * extend the base class's search, counting, listing, renaming and deletion of image, text and font
 * references to the tooltip markup, with images considered only for the Screen medium.
 */
namespace PritaNor.Blaise.Layout.Controls {
    using System.Xml;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Collections.Generic;
    
    using PritaNor.Blaise.Layout.Shared;
    using PritaNor.Blaise.Layout.Types;
    using PritaNor.Blaise.Layout.TextMarkup;

    public abstract class GeneralTextControl : TextControl {

        #region Convenience methods

        #region InitializeProperties

        /// <summary>
        /// These keys match the button constants, so both control families write their sources
        /// under the same attribute names even though the value enum differs.
        /// </summary>
        internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
        internal const string ToolTipTextSourceName = "ToolTipTextSource";

        /// <summary>
        /// Both sources start as Empty, which InitializeDefinition maps to no screen reader text
        /// and no tooltip; neither can be styled or given conditional values.
        /// </summary>
        protected override void InitProperties() {
            base.InitProperties();

            AddProperty(ScreenReaderTextSourceName, new Property<GeneralTextSource>(GeneralTextSource.Empty) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(ToolTipTextSourceName, new Property<GeneralTextSource>(GeneralTextSource.Empty) { IsStyleable = false, IsConditionalValueAllowed = false });
        }
        #endregion InitializeProperties

        #region Screen reader text source

        [Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
        [SizeProperty]
        public Property<GeneralTextSource> ScreenReaderTextSource {
            get { return GetProperty(ScreenReaderTextSourceName) as Property<GeneralTextSource>; }
        }

        [XmlAttribute(ScreenReaderTextSourceName)]
        public GeneralTextSource ScreenReaderTextSourceProperty {
            get { return ScreenReaderTextSource.TypedValue; }
            set { ScreenReaderTextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Empty is the registered default, so only a source that has actually been chosen is
        /// written to XML.
        /// </summary>
        public virtual bool ShouldSerializeScreenReaderTextSourceProperty() {
            return ScreenReaderTextSource.TypedValue != GeneralTextSource.Empty;
        }

        /// <summary>
        /// Returns true and 'protects' property ScreenReaderText  
        /// unless property ScreenReaderTextSource is Markup.
        /// </summary>
        public override bool IsScreenReaderTextReadOnly() {
            // Example: with the default Empty this returns true and ScreenReaderText stays
            // protected; only Markup returns false. Unlike the button, here it is markup, not an
            // on-field source, that unlocks the literal text.
            return ScreenReaderTextSource.TypedValue != GeneralTextSource.Markup;
        }

        /// <summary>
        /// Returns true and 'protects' property ScreenReaderTextKey  
        /// unless property ScreenReaderTextSource is NamedText.
        /// </summary>
        public override bool IsScreenReaderTextKeyReadOnly() {
            // Only NamedText returns false; Empty and Markup keep the key read-only.
            return ScreenReaderTextSource.TypedValue != GeneralTextSource.NamedText;
        }
        #endregion Screen reader text source
        #region Tooltip text source

        [Description("With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source")]
        [SizeProperty]
        public Property<GeneralTextSource> ToolTipTextSource {
            get { return GetProperty(ToolTipTextSourceName) as Property<GeneralTextSource>; }
        }

        [XmlAttribute(ToolTipTextSourceName)]
        public GeneralTextSource ToolTipTextSourceProperty {
            get { return ToolTipTextSource.TypedValue; }
            set { ToolTipTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeToolTipTextSourceProperty() {
            // Same rule as the screen reader source: a tooltip source is written only when it is
            // not Empty.
            return ToolTipTextSource.TypedValue != GeneralTextSource.Empty;
        }

        /// <summary>
        /// Returns true and 'protects' property ToolTipText  
        /// unless property ToolTipTextSource is Markup.
        /// </summary>
        public override bool IsToolTipTextReadOnly() {
            // Mirrors IsScreenReaderTextReadOnly: the tooltip text is editable only for a Markup
            // source.
            return ToolTipTextSource.TypedValue != GeneralTextSource.Markup;
        }

        /// <summary>
        /// Returns true and 'protects' property ToolTipKey  
        /// unless property ToolTipTextSource is NamedText.
        /// </summary>
        public override bool IsToolTipKeyReadOnly() {
            // Only a NamedText tooltip source makes the key editable.
            return ToolTipTextSource.TypedValue != GeneralTextSource.NamedText;
        }
        #endregion Tooltip text source

        #region InitializeDefinition
        /// <summary>
        /// Called prior to control definition rendering to help control set up the definition object model
        /// </summary>
        public override void InitializeDefinition() {
            // The definition is cleared first so that one left over from an earlier pass cannot
            // survive an Empty or NamedText source; the Empty case repeats the reset explicitly.
            ScreenReaderTextDefinition = null;
            switch (ScreenReaderTextSource.TypedValue) {
                case GeneralTextSource.Empty:
                    ScreenReaderTextDefinition = null;
                    break;

                case GeneralTextSource.Markup:
                    SetLiteralScreenReaderTextDefinition();
                    break;

                // A named text only records a SystemText keyed by ScreenReaderTextKey and leaves
                // the definition null, so FinalizeDefinition can fill it later from that
                // SystemText's Text.
                case GeneralTextSource.NamedText:
                    ScreenReaderSystemText = new SystemText() { Key = ScreenReaderTextKey.TypedValue };
                    break;
            }

            // Same sequence for the tooltip: reset, then markup fills it now, or named text stores
            // a SystemText for FinalizeDefinition.
            ToolTipDefinition = null;
            switch (ToolTipTextSource.TypedValue) {
                case GeneralTextSource.Empty:
                    ToolTipDefinition = null;
                    break;

                case GeneralTextSource.Markup:
                    SetLiteralToolTipDefinition();
                    break;

                case GeneralTextSource.NamedText:
                    // The key comes from ToolTipKey, the property that IsToolTipKeyReadOnly
                    // unlocks only for NamedText.
                    ToolTipSystemText = new SystemText() { Key = ToolTipKey.TypedValue };
                    break;
            }
        }
        #endregion InitializeDefinition

        #region FinalizeDefinition
        /// <summary>
        /// Fills only definitions that are still null after InitializeDefinition. A stored
        /// SystemText takes precedence and is cleared once used, so a second call does not reuse
        /// it; otherwise a Markup source copies the current property value. With an Empty source
        /// and no stored SystemText the definition stays null.
        /// </summary>
        public override void FinalizeDefinition() {
            if (ScreenReaderTextDefinition == null) {
                if (ScreenReaderSystemText != null) {
                    ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
                    ScreenReaderSystemText = null;
                } else if (ScreenReaderTextSource.TypedValue == GeneralTextSource.Markup) {
                    ScreenReaderTextDefinition = this.ScreenReaderText.TypedValue;
                }
            }

            if (ToolTipDefinition == null) {
                if (ToolTipSystemText != null) {
                    // The tooltip needs rich text, so the SystemText's text seeds a RichText, and
                    // the SystemText itself is also added as the only element of one run inside
                    // one paragraph appended to that RichText.
                    ToolTipDefinition = new RichText(ToolTipSystemText.Text);
                    Run run = new Run();
                    run.Elements.Add(ToolTipSystemText);
                    Paragraph para = new Paragraph();
                    para.Runs.Add(run);
                    ToolTipDefinition.ParagraphsProperty.Add(para);
                    // Cleared only after it has been placed in the paragraph; the run keeps its
                    // own reference to it.
                    ToolTipSystemText = null;
                } else if (ToolTipTextSource.TypedValue == GeneralTextSource.Markup) {
                    ToolTipDefinition = this.ToolTipText.TypedValue;
                }
            }
        }
        #endregion FinalizeDefinition

        #region HasResource
		/// <summary>
		/// Returns true if the definition contains a reference to the specified resource.
		/// </summary>
		public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo) {
			// Any match in the base class's properties returns at once; the tooltip markup is
			// searched only when the base finds nothing.
			if (base.HasResource(resourceKind, resourceName, resourceInfo)) {
				return true;
			}

			switch (resourceKind) {
				// the 'resource info' is the MediumType
				case ResourceKind.Image:
					// For image lookups resourceInfo must hold a MediumType, or this unboxing cast
					// throws. Only the Screen medium searches the tooltip, so an image used in the
					// tooltip is not reported for other media.
					MediumType mediumType = (MediumType)resourceInfo;

					#region ToolTip
					// tooltip text
					if (mediumType == MediumType.Screen && ContainsImage(this.ToolTipText.TypedValue.Text, resourceName)) {
						return true;
					}
					#endregion

					break;

				// Text references are looked for in the tooltip markup whatever the medium.
				case ResourceKind.Text:
					#region ToolTip
					// tooltip text
					if (ContainsText(this.ToolTipText.TypedValue.Text, resourceName)) {
						return true;
					}
					#endregion
					break;

				// Font definitions, like text, are checked in the tooltip markup without regard to
				// medium.
				case ResourceKind.FontDefinition:
					#region ToolTip
					// tooltip text
					if (ContainsFontDefinition(this.ToolTipText.TypedValue.Text, resourceName)) {
						return true;
					}
					#endregion

					break;
			}

			return false;
		}
        #endregion HasResource

        #region GetResourceReferenceCount
		/// <summary>
		/// Returns the number of references in the definition to the specified resource.
		/// </summary>
		public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo) {
			// Adds the tooltip occurrences to the base count rather than stopping at the first
			// hit: a name used twice in base properties and once in the tooltip gives 3.
			int referenceCount = base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
			switch (resourceKind) {
				// the 'resource info' is the MediumType
				case ResourceKind.Image:
					// Same MediumType precondition as in HasResource; for media other than Screen
					// the count stays at the base value.
					MediumType mediumType = (MediumType)resourceInfo;

					#region ToolTip
					// tooltip text
					if (mediumType == MediumType.Screen) {
						referenceCount += GetImageReferenceCount(this.ToolTipText.TypedValue.Text, resourceName);
					}
					#endregion

					break;

				case ResourceKind.Text:
					#region ToolTip
					// tooltip text
					referenceCount += GetTextReferenceCount(this.ToolTipText.TypedValue.Text, resourceName);
					#endregion

					break;

				case ResourceKind.FontDefinition:
					#region ToolTip
					// tooltip text
					referenceCount += GetFontDefinitionReferenceCount(this.ToolTipText.TypedValue.Text, resourceName);
					#endregion

					break;
			}

			return referenceCount;
		}

		#endregion GetResourceReferenceCount

        #region GetResourceReferences
		/// <summary>
		/// Adds the ResourceReferences for the specified resource to the result list.
		/// </summary>
		public override void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result) {
			// Base references are appended to result first, so tooltip references follow them in
			// the list.
			base.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);

			switch (resourceKind) {
				// the 'resource info' is the MediumType
				case ResourceKind.Image:
					MediumType mediumType = (MediumType)resourceInfo;
					#region ToolTip
					if (mediumType == MediumType.Screen) {
                        // When the caller passes no property name, the tooltip's references are
                        // labelled with ToolTipTextName; a name that is passed in is kept. Only
                        // the local parameter changes, so each case does its own fallback.
                        if (string.IsNullOrEmpty(propertyName)) {
                            propertyName = ToolTipTextName;
                        }

						GetImageReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName,
							controlName, propertyName, eventName, this.ToolTipText.TypedValue.Text, resourceName, result);
					}
					#endregion

					break;

				case ResourceKind.Text:
					#region ToolTip
                    // Text references get the same ToolTipTextName fallback as images, without a
                    // medium check.
                    if (string.IsNullOrEmpty(propertyName)) {
                        propertyName = ToolTipTextName;
                    }

					GetTextReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName,
						controlName, propertyName, eventName, this.ToolTipText.TypedValue.Text, resourceName, result);
					#endregion

					break;

				case ResourceKind.FontDefinition:
					#region ToolTip
                    // Same fallback for font definition references.
                    if (string.IsNullOrEmpty(propertyName)) {
                        propertyName = ToolTipTextName;
                    }

					GetFontDefinitionReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName,
						controlName, propertyName, eventName, this.ToolTipText.TypedValue.Text, resourceName, result);
					#endregion

					break;
			}
		}

		#endregion GetResourceReferences

        #region RenameResource
		/// <summary>
		/// Rename a resource in the control definition.
		/// </summary>
		public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo) {
			// Base properties are renamed first; each case then writes the rewritten markup back
			// into the tooltip value's Text.
			base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);

			switch (resourceKind) {
				// the 'resource info' is the MediumType
				case ResourceKind.Image:
					MediumType mediumType = (MediumType)resourceInfo;
					#region ToolTip
					if (mediumType == MediumType.Screen) {
						// The image name is replaced only for the Screen medium, matching the
						// lookup rule in HasResource.
						this.ToolTipText.TypedValue.Text = ReplaceImage(this.ToolTipText.TypedValue.Text, oldResourceName, newResourceName);
					}
					#endregion

					break;
				case ResourceKind.Text:
					#region ToolTip
					// Text references in the tooltip are renamed whatever the medium.
					this.ToolTipText.TypedValue.Text = ReplaceText(this.ToolTipText.TypedValue.Text, oldResourceName, newResourceName);
					#endregion
					break;

				case ResourceKind.FontDefinition:
					#region ToolTip
					// Font definition references in the tooltip are renamed whatever the medium.
					this.ToolTipText.TypedValue.Text = ReplaceFontDefinition(this.ToolTipText.TypedValue.Text, oldResourceName, newResourceName);
					#endregion

					break;
			}
		}
		#endregion RenameResource

        #region DeleteResource
		/// <summary>
		/// Deletes a resource in the control definition by replacing references to it with empty values.
		/// </summary>
		public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo) {
			// Uses the same replace helpers as RenameResource with string.Empty as the new name,
			// after the base class has handled its own properties; images are cleared only for the
			// Screen medium.
			base.DeleteResource(resourceKind, resourceName, resourceInfo);

			switch (resourceKind) {
				// the 'resource info' is the MediumType
				case ResourceKind.Image:
					MediumType mediumType = (MediumType)resourceInfo;

					#region ToolTip
					// tooltip text
					if (mediumType == MediumType.Screen) {
						this.ToolTipText.TypedValue.Text = ReplaceImage(this.ToolTipText.TypedValue.Text, resourceName, string.Empty);
					}
					#endregion

					break;

				case ResourceKind.Text:
					#region ToolTip
					// tooltip text
					this.ToolTipText.TypedValue.Text = ReplaceText(this.ToolTipText.TypedValue.Text, resourceName, string.Empty);
					#endregion

					break;

				case ResourceKind.FontDefinition:
					#region ToolTip
					// tooltip text
					this.ToolTipText.TypedValue.Text = ReplaceFontDefinition(this.ToolTipText.TypedValue.Text, resourceName, string.Empty);
					#endregion

					break;
			}
		}
		#endregion DeleteResource

        #endregion Convenience methods
	}
}
