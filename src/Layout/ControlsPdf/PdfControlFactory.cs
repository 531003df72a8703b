/*
 * Builds the PDF-side object for each layout control definition. CreateControl takes whatever
 * object the ControlFactory base class produces for a definition, treats it as an
 * Interfaces.IPdfControl and stamps it with CurrentPage. A caller must therefore set CurrentPage
 * to the page being filled before creating that page's controls. The NativeControl overrides pair
 * each definition type, together with the data item it is bound to, with a Pdf control class, and
 * every one of them is handed the same PdfCreator. None of the overrides passes parentGrid on to
 * the control it builds, so grid placement is not carried into these constructors.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfControlFactory : ControlFactory
    {
        /// <summary>
        /// Set once in the constructor and passed unchanged to every control this factory builds,
        /// so all of them write through one PdfCreator.
        /// </summary>
        private readonly PdfCreator _creator;

        /// <summary>
        /// Mutable by callers and read on every CreateControl call; controls keep the value that
        /// was current when they were created, so changing it later does not move controls already
        /// built. If it is never set, controls get a null Page.
        /// </summary>
        public PdfPage CurrentPage { get; set; }

        public PdfControlFactory(PdfCreator creator)
        {
            _creator = creator;
        }

        /// <summary>
        /// Calls the base implementation first and only then assigns the page, so the returned
        /// object is complete for the PDF path only after this override runs.
        /// </summary>
        public override object CreateControl(IBaseControl control, IHasGridLinesDefined parentGrid)
        {
            // A direct cast throws InvalidCastException if the base returns an object that does
            // not implement Interfaces.IPdfControl. If it returns null, the cast succeeds and the
            // next line throws NullReferenceException.
            var item = (Interfaces.IPdfControl)base.CreateControl(control, parentGrid);

            item.Page = CurrentPage;

            return item;
        }

        /// <summary>
        /// The actions collection is not passed on, as with the hyperlink and image overloads
        /// below, so a Pdf button is built from the button definition alone.
        /// </summary>
        protected override object NativeControl(IButton button, ActionCollection actions, IHasGridLinesDefined parentGrid)
        {
            return new PdfButtonControl(button, _creator);
        }

        /// <summary>
        /// The three category overloads pass the Category itself, so each check box, radio button
        /// or button control is bound to one category rather than to the whole field.
        /// </summary>
        protected override object NativeControl(ICategoryCheckBox categoryCheckBox, Category category, IHasGridLinesDefined parentGrid)
        {
            return new PdfCategoryCheckboxControl(categoryCheckBox, category, _creator);
        }

        protected override object NativeControl(ICategoryRadioButton categoryRadioButton, Category category, IHasGridLinesDefined parentGrid)
        {
            return new PdfCategoryRadioButtonControl(categoryRadioButton, category, _creator);
        }

        protected override object NativeControl(ICategoryButton categoryButton, Category category, IHasGridLinesDefined parentGrid)
        {
            return new PdfCategoryButtonControl(categoryButton, category, _creator);
        }

        protected override object NativeControl(IClassificationControl classificationControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfClassificationControl(classificationControl, field, _creator);
        }

        protected override object NativeControl(IDateControl dateControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfDateControl(dateControl, field, _creator);
        }

        protected override object NativeControl(IDropDownList dropdownlist, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfDropdownListControl(dropdownlist, field, _creator);
        }

        protected override object NativeControl(IEllipse ellipse, IHasGridLinesDefined parentGrid)
        {
            return new PdfEllipseControl(ellipse, _creator);
        }

        /// <summary>
        /// Unlike the FieldProperty overload below, this one forwards the DataField, so the error
        /// text of an ordinary field has data to bind to.
        /// </summary>
        protected override object NativeControl(IErrorTextControl errorTextControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfErrorTextControl(errorTextControl, field, _creator);
        }

        /// <summary>
        /// A table cell's error text has no DataField; the control gets null in its place.
        /// </summary>
        protected override object NativeControl(IErrorTextControl errorTextControl, FieldProperty field, IHasGridLinesDefined parentGrid)
        {
            return new PdfErrorTextControl(errorTextControl, null, _creator);
        }

        /// <summary>
        /// Panels, parallel tabs, the grid and the table are built from their definition alone; any
        /// child controls come from separate calls to this factory.
        /// </summary>
        protected override object NativeControl(IGrid grid, IHasGridLinesDefined parentGrid)
        {
            return new PdfGridControl(grid, _creator);
        }

        protected override object NativeControl(IHyperLink link, ActionCollection actions, IHasGridLinesDefined parentGrid)
        {
            return new PdfHyperlinkControl(link, _creator);
        }

        protected override object NativeControl(IAudioControl audioControl, IHasGridLinesDefined parentGrid)
        {
            return new PdfAudioControl(audioControl, _creator);
        }

        protected override object NativeControl(IVideoControl videoControl, IHasGridLinesDefined parentGrid)
        {
            return new PdfVideoControl(videoControl, _creator);
        }

        protected override object NativeControl(IImageControl image, ActionCollection actions, IHasGridLinesDefined parentGrid)
        {
            return new PdfImageControl(image, _creator);
        }

        protected override object NativeControl(ILanguageSelector languageSelector, IHasGridLinesDefined parentGrid)
        {
            return new PdfLanguageSelector(languageSelector, _creator);
        }

        protected override object NativeControl(ILine line, IHasGridLinesDefined parentGrid)
        {
            return new PdfLineControl(line, _creator);
        }

        protected override object NativeControl(ILookupControl lookupControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfLookupControl(lookupControl, field, _creator);
        }

        protected override object NativeControl(ILookupTextBox lookupTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfLookupTextboxControl(lookupTextBox, field, _creator);
        }

        protected override object NativeControl(INumberTextBox numberTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfNumberTextBoxControl(numberTextBox, field, _creator);
        }

        protected override object NativeControl(IPanel panel, IHasGridLinesDefined parentGrid)
        {
            return new PdfPanelControl(panel, _creator);
        }

        protected override object NativeControl(IParallelTabs parallelTabs, IHasGridLinesDefined parentGrid)
        {
            return new PdfParallelTabsControl(parallelTabs, _creator);
        }

        protected override object NativeControl(IRectangle rectangle, IHasGridLinesDefined parentGrid)
        {
            return new PdfRectangleControl(rectangle, _creator);
        }

        protected override object NativeControl(IResponseControl responseControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfResponseControl(responseControl, field, _creator);
        }

        protected override object NativeControl(ISpecialAnswerCheckBox specialAnswerCheckBox, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid)
        {
            return new PdfSpecialAnswerCheckboxControl(specialAnswerCheckBox, specialAnswer, _creator);
        }

        protected override object NativeControl(ISpecialAnswerRadioButton specialAnswerRadioButton, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid)
        {
            return new PdfSpecialAnswerRadioButtonControl(specialAnswerRadioButton, specialAnswer, _creator);
        }

        protected override object NativeControl(ISpecialAnswerButton specialAnswerButton, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid)
        {
            return new PdfSpecialAnswerButtonControl(specialAnswerButton, specialAnswer, _creator);
        }

        protected override object NativeControl(IStringTextBox stringTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfStringTextBoxControl(stringTextBox, field, _creator);
        }

        protected override object NativeControl(ISuppressButton suppressButton, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfSuppressButtonControl(suppressButton, field, _creator);
        }

        protected override object NativeControl(ITextControl textControl, IHasGridLinesDefined parentGrid)
        {
            return new PdfTextControl(textControl, _creator);
        }

        protected override object NativeControl(ITimeControl timeControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfTimeControl(timeControl, field, _creator);
        }

        protected override object NativeControl(ISetTextBox setTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfSetTextboxControl(setTextBox, field, _creator);
        }

        protected override object NativeControl(IEnumerationTextBox enumerationTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfEnumerationTextboxControl(enumerationTextBox, field, _creator);
        }

        protected override object NativeControl(INumberSlider numberSlider, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfNumberSliderControl(numberSlider, field, _creator);
        }

        /// <summary>
        /// The index control receives no Section; individual index entries are built through the
        /// IIndexItemButton overload further down.
        /// </summary>
        protected override object NativeControl(IIndexControl indexControl, IHasGridLinesDefined parentGrid)
        {
            return new PdfIndexControl(indexControl, _creator);
        }

        #region ICustomButtons

        /// <summary>
        /// Language, parallel and index item buttons all map to PdfBindableButtonControl. Only the
        /// parallel button passes its bound info (parallelInfo); the language and index item
        /// buttons get null in its place, so their LanguageInfo and Section are not seen by the
        /// control.
        /// </summary>
        protected override object NativeControl(ILanguageButton languageButton, LanguageInfo languageInfo, IHasGridLinesDefined parentGrid)
        {
            return new PdfBindableButtonControl(languageButton, null, _creator);
        }

        protected override object NativeControl(IParallelButton parallelButton, ParallelInfo parallelInfo, IHasGridLinesDefined parentGrid)
        {
            return new PdfBindableButtonControl(parallelButton, parallelInfo, _creator);
        }

        protected override object NativeControl(IIndexItemButton indexItemButton, Section section, IHasGridLinesDefined parentGrid)
        {
            return new PdfBindableButtonControl(indexItemButton, null, _creator);
        }

        #endregion

        #region ControlsWhichDependOnCurrentElement

        /// <summary>
        /// Group and page error texts share PdfRouteItemsErrorTextControl and neither hands over
        /// its Group or Page, so the control is built from the definition and creator only.
        /// </summary>
        protected override object NativeControl(IGroupErrorText errorTextControl, Group group, IHasGridLinesDefined parentGrid)
        {
            return new PdfRouteItemsErrorTextControl(errorTextControl, _creator);
        }

        protected override object NativeControl(IPageErrorText errorTextControl, Page page, IHasGridLinesDefined parentGrid)
        {
            return new PdfRouteItemsErrorTextControl(errorTextControl, _creator);
        }

        /// <summary>
        /// Group and page suppress buttons reuse PdfBindableButtonControl with null as the bound
        /// item, like the language and index item buttons above.
        /// </summary>
        protected override object NativeControl(IGroupSuppressButton suppressButton, Group group, IHasGridLinesDefined parentGrid)
        {
            return new PdfBindableButtonControl(suppressButton, null, _creator);
        }

        protected override object NativeControl(IPageSuppressButton suppressButton, Page page, IHasGridLinesDefined parentGrid)
        {
            return new PdfBindableButtonControl(suppressButton, null, _creator);
        }

        #endregion

        #region Table Controls

        /// <summary>
        /// Table cells bind to a FieldProperty instead of a DataField but reuse the same Pdf
        /// control classes as the field overloads above. Each of those classes therefore has a
        /// constructor taking either kind of binding.
        /// </summary>
        protected override object NativeControl(IStringTextBox stringTextBox, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid)
        {
            return new PdfStringTextBoxControl(stringTextBox, fieldProperty, _creator);
        }

        protected override object NativeControl(IDateControl dateControl, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid)
        {
            return new PdfDateControl(dateControl, fieldProperty, _creator);
        }

        protected override object NativeControl(IEnumerationTextBox enumerationTextBox, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid)
        {
            return new PdfEnumerationTextboxControl(enumerationTextBox, fieldProperty, _creator);
        }

        protected override object NativeControl(INumberTextBox numberTextBox, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid)
        {
            return new PdfNumberTextBoxControl(numberTextBox, fieldProperty, _creator);
        }

        protected override object NativeControl(ISetTextBox setTextBox, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid)
        {
            return new PdfSetTextboxControl(setTextBox, fieldProperty, _creator);
        }

        protected override object NativeControl(ITimeControl timeControl, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid)
        {
            return new PdfTimeControl(timeControl, fieldProperty, _creator);
        }

        /// <summary>
        /// In tables the category controls bind to a FieldPropertyCategory, mirroring the Category
        /// overloads used outside tables.
        /// </summary>
        protected override object NativeControl(ICategoryRadioButton categoryRadioButton, FieldPropertyCategory category, IHasGridLinesDefined parentGrid)
        {
            return new PdfCategoryRadioButtonControl(categoryRadioButton, category, _creator);
        }

        protected override object NativeControl(ICategoryCheckBox categoryCheckBox, FieldPropertyCategory category, IHasGridLinesDefined parentGrid)
        {
            return new PdfCategoryCheckboxControl(categoryCheckBox, category, _creator);
        }

        protected override object NativeControl(ICategoryButton categoryButton, FieldPropertyCategory category, IHasGridLinesDefined parentGrid)
        {
            return new PdfCategoryButtonControl(categoryButton, category, _creator);
        }

        protected override object NativeControl(IDropDownList dropdownlist, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid)
        {
            return new PdfDropdownListControl(dropdownlist, fieldProperty, _creator);
        }

        protected override object NativeControl(INumberSlider numberSlider, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid)
        {
            return new PdfNumberSliderControl(numberSlider, fieldProperty, _creator);
        }

        /// <summary>
        /// The table overload takes no parentGrid, and the row overload drops parentTable, so a row
        /// control is built from its own definition only.
        /// </summary>
        protected override object NativeControl(ITableControl tableControl)
        {
            return new PdfTableControl(tableControl, _creator);
        }

        protected override object NativeControl(ITableRowControl tableRowControl, ITableControl parentTable)
        {
            return new PdfTableRowControl(tableRowControl, _creator);
        }

        #endregion

        #region Involved Fields Controls

        /// <summary>
        /// The field, group and page forms of the involved-fields control all map to
        /// PdfNotSupportedControl, and none of them passes its DataField, Group or Page. These
        /// controls still get a page through CreateControl like any other.
        /// </summary>
        protected override object NativeControl(IInvolvedFieldsControl involvedFieldsControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return new PdfNotSupportedControl(involvedFieldsControl, _creator);
        }

        protected override object NativeControl(IGroupInvolvedFieldsControl involvedFieldsControl, Group group, IHasGridLinesDefined parentGrid)
        {
            return new PdfNotSupportedControl(involvedFieldsControl, _creator);
        }

        protected override object NativeControl(IPageInvolvedFieldsControl involvedFieldsControl, Page page, IHasGridLinesDefined parentGrid)
        {
            return new PdfNotSupportedControl(involvedFieldsControl, _creator);
        }

        #endregion
    }
}
