/*
 * Copies layout control definitions into data-entry response contract objects, with one CopyTo
 * overload per control kind. Each kind has two overloads: one writes alignment, margin, border and
 * similar values straight onto the target through its interfaces, and the other takes a
 * PropertyStyle list and passes those style properties, together with the list, to helper methods.
 * Overloads chain from specific to general: each first calls the overload for its base layout type
 * and then adds its own members, so base values are written before the specific ones. Optional
 * target members are reached through as-casts or is-checks and skipped when absent, and
 * CopyOnValueChanged chooses one action converter by testing interfaces in a fixed order.
 */
namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{

    public static partial class ResponseTransformer
    {

        /// <summary>
        /// Direct-write variant for a route-items suppress button. The bindable-button base copy
        /// runs first, and the suppress-specific values are added afterwards. Alignment and text
        /// margin are converted with TypesConvert and set on the target through interface casts; no
        /// style list is involved.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.RouteItemsSuppressButton source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IRouteItemsSuppressButtonExplicit target)
        {
          // The explicit casts select the BindableButton/IBindableButton5 overload rather than
          // recursing into this one, so the shared button members are filled before the
          // suppress-specific ones.
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.BindableButton) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBindableButton5) target);
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IRouteItemsSuppressButton) target).CheckName = (source as PritaNor.Blaise.Layout.Controls.BaseSuppressButton).CheckName;
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasHorizontalTextAlignmentBase) target).SetHorizontalTextAlignment(PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert((source as PritaNor.Blaise.Layout.Controls.TextControl).HorizontalTextAlignment.TypedValue));
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasVerticalTextAlignment) target).VerticalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert((source as PritaNor.Blaise.Layout.Controls.TextControl).VerticalTextAlignment.TypedValue);
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasTextMargin) target).TextMargin = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert((source as PritaNor.Blaise.Layout.Controls.BindableButton).TextMargin.TypedValue);
          // Font is copied by a separate helper, which is given the same source and target.
          ResponseTransformer.CopyFont(source, target);
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IRouteItemsSuppressButton) target).IncludeGroupErrors = source.IncludeGroupErrors.TypedValue;
        }

        /// <summary>
        /// Style-list variant of the suppress-button copy. CheckName and IncludeGroupErrors are
        /// still written onto the target, but horizontal and vertical alignment and text margin are
        /// not set on it; they are passed with propertyStyles to the Copy* helpers.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.RouteItemsSuppressButton source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IRouteItemsSuppressButton target, System.Collections.Generic.List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle> propertyStyles)
        {
          // The same list is passed down so that base-button styles and the ones added here end up
          // in one collection.
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.BindableButton) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBindableButton) target, propertyStyles);
          target.CheckName = (source as PritaNor.Blaise.Layout.Controls.BaseSuppressButton).CheckName;
          // Only the property and the list go to the helper, not the target, so alignment for this
          // button reaches the caller through propertyStyles.
          ResponseTransformer.CopyHorizontalTextAlignment((source as PritaNor.Blaise.Layout.Controls.TextControl).HorizontalTextAlignment, propertyStyles);
          ResponseTransformer.CopyVerticalTextAlignment((source as PritaNor.Blaise.Layout.Controls.TextControl).VerticalTextAlignment, propertyStyles);
          ResponseTransformer.CopyTextMargin((source as PritaNor.Blaise.Layout.Controls.BindableButton).TextMargin, propertyStyles);
          // Unlike alignment and margin, font is still copied against the target itself.
          ResponseTransformer.CopyFont(source, target);
          target.IncludeGroupErrors = source.IncludeGroupErrors.TypedValue;
        }

        /// <summary>
        /// Group suppress button, direct-write variant: the full route-items suppress copy, plus a
        /// group reference.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.GroupSuppressButton source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IGroupSuppressButtonExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.RouteItemsSuppressButton) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IRouteItemsSuppressButtonExplicit) target);
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IGroupSuppressButton) target).Reference = ResponseTransformer.Convert3((source as PritaNor.Blaise.Layout.Controls.BindableTextControl).Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.GroupReference;
        }

        /// <summary>
        /// Style-list counterpart of the overload above; it adds the group reference after the
        /// route-items copy, which already filled the list.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.GroupSuppressButton source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IGroupSuppressButton target, System.Collections.Generic.List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle> propertyStyles)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.RouteItemsSuppressButton) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IRouteItemsSuppressButton) target, propertyStyles);
          // The as-cast gives null when the converted reference is not a GroupReference.
          target.Reference = ResponseTransformer.Convert3((source as PritaNor.Blaise.Layout.Controls.BindableTextControl).Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.GroupReference;
        }

        /// <summary>
        /// Category control, direct-write variant, reached from the checkbox, radio-button and
        /// button overloads. Which reference type it writes depends on the interfaces the target
        /// implements.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.CategoryControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryControlExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit) target);
          // IHasBaseCategoryReference is tested first and paired with Convert201603. Only if it is
          // absent is IHasCategoryReference tried, with Convert. A target implementing neither
          // gets no reference, and one implementing both is handled only by the first branch.
          PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasBaseCategoryReference categoryReference = target as PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasBaseCategoryReference;
          if (categoryReference != null)
            categoryReference.Reference = ResponseTransformer.Convert201603(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.BaseCategoryReference;
          else if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasCategoryReference)
            (target as PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasCategoryReference).Reference = ResponseTransformer.Convert(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.CategoryReference;
          // CopyAutoEnter accepts null, so a target that fails this as-cast is skipped without
          // error.
          ResponseTransformer.CopyAutoEnter(source.AutoEnter.TypedValue, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasAutoEnter);
          // The root's ID and RootPrefix travel with the handler so the action converter can build
          // its output relative to the root; CopyOnValueChanged picks the converter.
          ResponseTransformer.CopyOnValueChanged(source.OnValueChanged, (source as PritaNor.Blaise.Layout.Controls.BaseControl).Root.ID, (source as PritaNor.Blaise.Layout.Controls.BaseControl).RootPrefix, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetOnValueChanged);
        }

        /// <summary>
        /// Style-list variant of the category copy. The reference, auto-enter and value-changed
        /// logic is identical to the overload above; only the base call differs, taking and filling
        /// propertyStyles.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.CategoryControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryControl target, System.Collections.Generic.List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle> propertyStyles)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControl) target, propertyStyles);
          // Same precedence as the direct variant: the base category reference wins over the plain
          // category reference.
          PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasBaseCategoryReference categoryReference = target as PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasBaseCategoryReference;
          if (categoryReference != null)
            categoryReference.Reference = ResponseTransformer.Convert201603(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.BaseCategoryReference;
          else if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasCategoryReference)
            (target as PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasCategoryReference).Reference = ResponseTransformer.Convert(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.CategoryReference;
          ResponseTransformer.CopyAutoEnter(source.AutoEnter.TypedValue, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasAutoEnter);
          ResponseTransformer.CopyOnValueChanged(source.OnValueChanged, (source as PritaNor.Blaise.Layout.Controls.BaseControl).Root.ID, (source as PritaNor.Blaise.Layout.Controls.BaseControl).RootPrefix, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetOnValueChanged);
        }

        /// <summary>
        /// Checkbox, direct-write variant: the category copy followed by a key-to-text map built
        /// from the source's system texts.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.CategoryCheckBox source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryCheckBoxExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.CategoryControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryControlExplicit) target);
          // Keys compare case-insensitively, so two SystemText entries whose keys differ only in
          // letter case collide, and Dictionary.Add throws ArgumentException on the second.
          System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>((System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.OrdinalIgnoreCase);
          foreach (PritaNor.Blaise.Layout.TextMarkup.SystemText systemText in source.SystemTexts)
          {
            // Entries with a null or empty key are dropped rather than stored, since such a key
            // could not be looked up.
            if (!string.IsNullOrEmpty(systemText.Key))
              dictionary.Add(systemText.Key, ((PritaNor.Blaise.Layout.TextMarkup.TextElement) systemText).Text);
          }
          // With no usable entries the target's SystemTexts is left untouched instead of being set
          // to an empty map. For example, texts with keys "" and null leave it as it was.
          if (dictionary.Count <= 0)
            return;
          (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryCheckBox).SystemTexts = dictionary;
        }

        /// <summary>
        /// Style-list variant of the checkbox copy, with the same system-text rules:
        /// case-insensitive keys, empty keys skipped, duplicates throwing, and nothing assigned
        /// when none remain.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.CategoryCheckBox source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryCheckBox target, System.Collections.Generic.List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle> propertyStyles)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.CategoryControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryControl) target, propertyStyles);
          System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>((System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.OrdinalIgnoreCase);
          foreach (PritaNor.Blaise.Layout.TextMarkup.SystemText systemText in source.SystemTexts)
          {
            if (!string.IsNullOrEmpty(systemText.Key))
              dictionary.Add(systemText.Key, ((PritaNor.Blaise.Layout.TextMarkup.TextElement) systemText).Text);
          }
          if (dictionary.Count <= 0)
            return;
          // Here target already has the ICategoryCheckBox type, so no cast is needed for the
          // assignment.
          target.SystemTexts = dictionary;
        }

        /// <summary>
        /// A radio button carries nothing beyond the category control, so this only forwards to the
        /// category overload.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.CategoryRadioButton source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryRadioButtonExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.CategoryControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryControlExplicit) target);
        }

        /// <summary>
        /// Category button, direct-write variant. After the category copy it writes text margin,
        /// horizontal and vertical alignment, border colour and font straight onto the target.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.CategoryButton source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryButtonExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.CategoryControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryControlExplicit) target);
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasTextMargin) target).TextMargin = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.TextMargin.TypedValue);
          // Horizontal alignment is written only when the source property does not have UseCurrent
          // set, so the target keeps whatever value it already holds. Other values here are
          // written unconditionally.
          if (!(source.HorizontalTextAlignment as PritaNor.Blaise.Layout.Types.Property).UseCurrent)
            ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasHorizontalTextAlignmentBase) target).SetHorizontalTextAlignment(PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.HorizontalTextAlignment.TypedValue));
          // Vertical alignment is optional on the target and is written only when the interface is
          // present. The margin and border-colour casts around it are direct casts, so those
          // interfaces are required.
          if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasVerticalTextAlignment)
            (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasVerticalTextAlignment).VerticalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.VerticalTextAlignment.TypedValue);
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBorderColor) target).BorderColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.BorderColor.TypedValue);
          ResponseTransformer.CopyFont(source, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont);
        }

        /// <summary>
        /// Style-list variant of the category button. Margin, alignments and border (width and
        /// colour together) go to the helpers with the list, while font is copied against the
        /// target.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.CategoryButton source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryButton target, System.Collections.Generic.List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle> propertyStyles)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.CategoryControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ICategoryControl) target, propertyStyles);
          ResponseTransformer.CopyTextMargin(source.TextMargin, propertyStyles);
          ResponseTransformer.CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
          ResponseTransformer.CopyVerticalTextAlignment(source.VerticalTextAlignment, propertyStyles);
          // Border width and colour are passed as a pair, whereas the direct variant writes only
          // the colour.
          ResponseTransformer.CopyBorder(source.BorderWidth, source.BorderColor, propertyStyles);
          ResponseTransformer.CopyFont(source, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont);
        }

        /// <summary>
        /// Base input-control copy, direct-write variant, shared by every input kind below:
        /// reference, system texts, font, auto-enter, horizontal alignment, value-changed actions,
        /// and border values for border-capable controls.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.InputControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit) target);
          // The pairing is the reverse of the category case: IHasFieldReference uses Convert, and
          // the fallback IHasDataValueReference uses Convert201603. A target with neither keeps no
          // reference.
          PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasFieldReference fieldReference = target as PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasFieldReference;
          if (fieldReference != null)
            fieldReference.Reference = ResponseTransformer.Convert(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldReference;
          else if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasDataValueReference)
            (target as PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasDataValueReference).Reference = ResponseTransformer.Convert201603(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.DataValueReference;
          // Same system-text map rules as the checkbox: case-insensitive keys, null or empty keys
          // skipped, and a case-only duplicate throwing from Add.
          System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>((System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.OrdinalIgnoreCase);
          foreach (PritaNor.Blaise.Layout.TextMarkup.SystemText systemText in source.SystemTexts)
          {
            if (!string.IsNullOrEmpty(systemText.Key))
              dictionary.Add(systemText.Key, ((PritaNor.Blaise.Layout.TextMarkup.TextElement) systemText).Text);
          }
          // Unlike the checkbox overload this does not return on an empty map, because further
          // steps follow; an empty map just skips the assignment.
          if (dictionary.Count > 0)
            (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControl).SystemTexts = dictionary;
          ResponseTransformer.CopyFont(source, target);
          ResponseTransformer.CopyAutoEnter(source.AutoEnter.TypedValue, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasAutoEnter);
          // CopyHorizontalTextAlignment returns early on null, so input targets without the
          // alignment interface are skipped.
          ResponseTransformer.CopyHorizontalTextAlignment(source.HorizontalTextAlignment.TypedValue, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasHorizontalTextAlignmentBase);
          ResponseTransformer.CopyOnValueChanged(source.OnValueChanged, (source as PritaNor.Blaise.Layout.Controls.BaseControl).Root.ID, (source as PritaNor.Blaise.Layout.Controls.BaseControl).RootPrefix, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetOnValueChanged);
          // Border colour and width are copied only when both sides support borders. The early
          // return means any step added after this point would be skipped for non-border controls.
          if (!(target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBorderInputControlExplicit) || !(source is PritaNor.Blaise.Layout.Controls.BorderInputControl))
            return;
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBorderColor) (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBorderInputControlExplicit)).BorderColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert((source as PritaNor.Blaise.Layout.Controls.BorderInputControl).BorderColor.TypedValue);
          ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBorderWidth2) (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBorderInputControlExplicit)).BorderWidth = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert((source as PritaNor.Blaise.Layout.Controls.BorderInputControl).BorderWidth.TypedValue);
        }

        /// <summary>
        /// Style-list variant of the base input copy. Reference, system texts, font, auto-enter and
        /// value-changed are handled as in the direct variant, while alignment and border-related
        /// values go to the helpers with propertyStyles.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.InputControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControl target, System.Collections.Generic.List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle> propertyStyles)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControl) target, propertyStyles);
          // Same precedence as the direct variant: the field reference with Convert, otherwise the
          // data-value reference with Convert201603.
          PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasFieldReference fieldReference = target as PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasFieldReference;
          if (fieldReference != null)
            fieldReference.Reference = ResponseTransformer.Convert(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldReference;
          else if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasDataValueReference)
            (target as PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasDataValueReference).Reference = ResponseTransformer.Convert201603(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.DataValueReference;
          System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>((System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.OrdinalIgnoreCase);
          foreach (PritaNor.Blaise.Layout.TextMarkup.SystemText systemText in source.SystemTexts)
          {
            if (!string.IsNullOrEmpty(systemText.Key))
              dictionary.Add(systemText.Key, ((PritaNor.Blaise.Layout.TextMarkup.TextElement) systemText).Text);
          }
          // An empty map leaves SystemTexts unset, and execution continues because later steps
          // must still run.
          if (dictionary.Count > 0)
            target.SystemTexts = dictionary;
          ResponseTransformer.CopyFont(source, target);
          ResponseTransformer.CopyAutoEnter(source.AutoEnter.TypedValue, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasAutoEnter);
          // This overload passes the property and the list, not the typed value and target used in
          // the direct variant.
          ResponseTransformer.CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
          ResponseTransformer.CopyOnValueChanged(source.OnValueChanged, (source as PritaNor.Blaise.Layout.Controls.BaseControl).Root.ID, (source as PritaNor.Blaise.Layout.Controls.BaseControl).RootPrefix, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetOnValueChanged);
          // Border, corner radius and text margin apply only when the target is
          // IBorderInputControl and the source is a BorderInputControl; otherwise the method ends
          // here.
          if (!(target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBorderInputControl) || !(source is PritaNor.Blaise.Layout.Controls.BorderInputControl))
            return;
          PritaNor.Blaise.Layout.Controls.BorderInputControl control = source as PritaNor.Blaise.Layout.Controls.BorderInputControl;
          // For a border input, width and colour go to the list together, followed by corner
          // radius and then margin. Corner radius has no counterpart in the direct variant.
          ResponseTransformer.CopyBorder(control.BorderWidth, control.BorderColor, propertyStyles);
          ResponseTransformer.CopyCornerRadius(control.CornerRadius, propertyStyles);
          ResponseTransformer.CopyTextMargin(control.TextMargin, propertyStyles);
        }

        /// <summary>
        /// Null-tolerant setter: callers pass target as IHasAutoEnter, and a target without that
        /// interface arrives as null and is skipped.
        /// </summary>
        private static void CopyAutoEnter(bool autoEnter, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasAutoEnter hasAutoEnter)
        {
          if (hasAutoEnter == null)
            return;
          hasAutoEnter.AutoEnter = autoEnter;
        }

        /// <summary>
        /// Converts the layout alignment with TypesConvert and applies it through
        /// SetHorizontalTextAlignment. A null target is skipped, which allows callers to pass an
        /// as-cast result directly.
        /// </summary>
        private static void CopyHorizontalTextAlignment(PritaNor.Blaise.Layout.Types.HorizontalAlignment textAlignment, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasHorizontalTextAlignmentBase hasHorizontalTextAlignment)
        {
          if (hasHorizontalTextAlignment == null)
            return;
          hasHorizontalTextAlignment.SetHorizontalTextAlignment(PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(textAlignment));
        }

        /// <summary>
        /// Classification controls add nothing to the base input copy.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.ClassificationControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IClassificationControlExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.InputControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit) target);
        }

        /// <summary>
        /// Date controls use only the base input copy.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.DateControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IDateControlExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.InputControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit) target);
        }

        /// <summary>
        /// Drop-down list: the base input copy, plus a direct alignment property and the
        /// special-answer exclusion flag when the target supports them.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.DropDownList source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IDropDownListExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.InputControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit) target);
          // This assigns the converted alignment through the HorizontalTextAlignment property, in
          // addition to the SetHorizontalTextAlignment call already made by the base input copy.
          if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasHorizontalTextAlignment)
            (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasHorizontalTextAlignment).HorizontalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.Controls.InputControl) source).HorizontalTextAlignment.TypedValue);
          // Targets without IHasExcludeSpecialAnswers end here, with the flag not written.
          if (!(target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasExcludeSpecialAnswers))
            return;
          (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasExcludeSpecialAnswers).ExcludeSpecialAnswers = source.ExcludeSpecialAnswers.TypedValue;
        }

        /// <summary>
        /// Lookup controls forward to the base input copy unchanged.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.LookupControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ILookupControlExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.InputControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit) target);
        }

        /// <summary>
        /// Number text boxes forward to the base input copy unchanged.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.NumberTextBox source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.INumberTextBoxExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.InputControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit) target);
        }

        /// <summary>
        /// Number sliders forward to the base input copy unchanged.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.NumberSlider source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.INumberSliderExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.InputControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit) target);
        }

        /// <summary>
        /// String text boxes forward to the base input copy unchanged.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.StringTextBox source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IStringTextBoxExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.InputControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit) target);
        }

        /// <summary>
        /// Time controls forward to the base input copy unchanged.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.TimeControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ITimeControlExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.InputControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControlExplicit) target);
        }

        /// <summary>
        /// Special-answer control, direct-write variant. It copies the base control, a
        /// special-answer reference, auto-enter and value-changed actions, but no system texts or
        /// font.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.SpecialAnswerControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ISpecialAnswerControlExplicit target)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit) target);
          (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ISpecialAnswerControl).Reference = ResponseTransformer.Convert(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.SpecialAnswerReference;
          ResponseTransformer.CopyAutoEnter(source.AutoEnter.TypedValue, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasAutoEnter);
          ResponseTransformer.CopyOnValueChanged(source.OnValueChanged, (source as PritaNor.Blaise.Layout.Controls.BaseControl).Root.ID, (source as PritaNor.Blaise.Layout.Controls.BaseControl).RootPrefix, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetOnValueChanged);
        }

        /// <summary>
        /// Style-list variant of the special-answer copy; it matches the direct variant apart from
        /// the base call, which fills propertyStyles.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.SpecialAnswerControl source, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ISpecialAnswerControl target, System.Collections.Generic.List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle> propertyStyles)
        {
          ResponseTransformer.CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl) source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControl) target, propertyStyles);
          target.Reference = ResponseTransformer.Convert(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.SpecialAnswerReference;
          ResponseTransformer.CopyAutoEnter(source.AutoEnter.TypedValue, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasAutoEnter);
          ResponseTransformer.CopyOnValueChanged(source.OnValueChanged, (source as PritaNor.Blaise.Layout.Controls.BaseControl).Root.ID, (source as PritaNor.Blaise.Layout.Controls.BaseControl).RootPrefix, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetOnValueChanged);
        }

        /// <summary>
        /// Writes value-changed actions using the first interface the target implements, in this
        /// order: 201606, 201603, 201511, IHasOnValueChanged3, IHasOnValueChanged2, and then the
        /// plain IHasOnValueChanged. A target implementing several gets only the first match, so
        /// the order decides which converter runs. A target with none of them, including a null
        /// target, is left unchanged.
        /// </summary>
        private static void CopyOnValueChanged(PritaNor.Blaise.Layout.Actions.ActionsEventHandler onValueChanged, string rootID, string rootPrefix, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetOnValueChanged target)
        {
          PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged201606 valueChanged201606 = target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged201606;
          if (valueChanged201606 != null)
            valueChanged201606.OnValueChanged = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert201606(onValueChanged, rootID, rootPrefix);
          else if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged201603)
          {
            (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged201603).OnValueChanged = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert201603(onValueChanged, rootID, rootPrefix);
          }
          else
          {
            // This point is reached only after the 201606 and 201603 checks have failed. Each
            // branch below returns after assigning, so the later checks never override an earlier
            // match.
            if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged201511)
            {
              (target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged201511).OnValueChanged = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert201511(onValueChanged, rootID, rootPrefix);
              return;
            }
            // Convert6 is paired with IHasOnValueChanged3, Convert5 with IHasOnValueChanged2 and
            // Convert4 with the plain interface. The converter number does not follow the
            // interface suffix, so keep these pairings when editing.
            PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged3 valueChanged3 = target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged3;
            if (valueChanged3 != null)
            {
              valueChanged3.OnValueChanged = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert6(onValueChanged, rootID, rootPrefix);
              return;
            }
            PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged2 valueChanged2 = target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged2;
            if (valueChanged2 != null)
            {
              valueChanged2.OnValueChanged = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert5(onValueChanged, rootID, rootPrefix);
              return;
            }
            PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged valueChanged = target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasOnValueChanged;
            // When no interface matched, the method returns without assigning anything.
            if (valueChanged == null)
              return;
            valueChanged.OnValueChanged = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert4(onValueChanged, rootID, rootPrefix);
          }
        }
    }
}
