/*
 * Builds the control contracts by inheritance alone. Each control kind has a plain interface, and
 * most also have an Explicit form that reaches IBaseControlExplicit directly or through another
 * Explicit interface. Some also have numbered forms such as 4 and 5. Code typed against a broad
 * parent such as IBaseControl, IInputControl or IActionsControl accepts every interface below it.
 * IExplicitGroupErrorText alone declares a member of its own.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    // The control interfaces the controls of this namespace name. Each one groups the interfaces
    // of its kind of control; the members come from the interfaces it extends.

    public interface IActionsControl : IBaseControl, Common.EventHandling.IHasGetOnClick
    {
    }

    /// <summary>
    /// Joins the click contract of IActionsControl with IBaseControlExplicit; IButtonExplicit and
    /// IUriControlExplicit reach the explicit contract through it.
    /// </summary>
    public interface IActionsControlExplicit : IActionsControl, IBaseControlExplicit
    {
    }

    public interface IAudioControl : IBaseControl
    {
    }

    public interface IAudioControlExplicit : IAudioControl, IBaseControlExplicit
    {
    }

    public interface IBaseButton : IBaseControl
    {
    }

    public interface IBaseInvolvedFieldsControl : IBaseControl, IHasFont
    {
    }

    public interface IBindableButton : IBaseControl
    {
    }

    public interface IBindableButton4 : IBindableButton
    {
    }

    /// <summary>
    /// Of the two numbered bindable buttons, only this one adds anything: horizontal and vertical
    /// text alignment, text margin, corner radius, border color and border width.
    /// </summary>
    public interface IBindableButton5 : IBindableButton, IHasHorizontalTextAlignment, IHasVerticalTextAlignment, IHasTextMargin, IHasCornerRadius, IHasBorderColor, IHasBorderWidth2
    {
    }

    public interface IBorderInputControl : IInputControl
    {
    }

    /// <summary>
    /// Border color and width come in here, on the Explicit form, while IBorderInputControl itself
    /// adds nothing to IInputControl.
    /// </summary>
    public interface IBorderInputControlExplicit : IBorderInputControl, IInputControlExplicit, IHasBorderColor, IHasBorderWidth2
    {
    }

    public interface IButton : IActionsControl
    {
    }

    public interface IButton4 : IButton
    {
    }

    public interface IButton5 : IButton
    {
    }

    /// <summary>
    /// Adds border color but not border width, unlike the Explicit forms for border input, panel
    /// and table, which add both.
    /// </summary>
    public interface IButtonExplicit : IButton, IActionsControlExplicit, IHasBorderColor
    {
    }

    /// <summary>
    /// Takes horizontal alignment through the Get-named interface, as ISpecialAnswerButton and
    /// ITextControl do, whereas ITextControlExplicit and the Explicit error-text interfaces use
    /// IHasHorizontalTextAlignmentBase.
    /// </summary>
    public interface ICategoryButton : ICategoryControl, IHasGetHorizontalTextAlignment
    {
    }

    public interface ICategoryButton5 : ICategoryButton
    {
    }

    public interface ICategoryButtonExplicit : ICategoryButton, ICategoryControlExplicit
    {
    }

    public interface ICategoryCheckBoxExplicit : ICategoryCheckBox, ICategoryControlExplicit
    {
    }

    /// <summary>
    /// Brings in IHasGetCategoryReference from the DataContract.DataEntry namespace, so
    /// ICategoryButton and both Explicit category forms expose a category reference.
    /// </summary>
    public interface ICategoryControl : IBaseControl, DataContract.DataEntry.IHasGetCategoryReference
    {
    }

    public interface ICategoryControlExplicit : ICategoryControl, IBaseControlExplicit
    {
    }

    public interface IClassificationControl : IInputControl
    {
    }

    public interface IClassificationControlExplicit : IClassificationControl, IInputControlExplicit
    {
    }

    public interface IControlContainer : IBaseControl
    {
    }

    public interface IControlContainerExplicit : IControlContainer, IBaseControlExplicit
    {
    }

    public interface IDateControl : IInputControl
    {
    }

    public interface IDateControlExplicit : IDateControl, IInputControlExplicit
    {
    }

    public interface IEllipse : IShape
    {
    }

    /// <summary>
    /// Reaches the explicit contract through IShapeExplicit rather than IBaseControlExplicit, as
    /// ILineExplicit and IRectangleExplicit also do.
    /// </summary>
    public interface IEllipseExplicit : IEllipse, IShapeExplicit
    {
    }

    public interface IEnumerationTextBox : IInputControl
    {
    }

    public interface IEnumerationTextBoxExplicit : IEnumerationTextBox, IInputControlExplicit
    {
    }

    public interface IErrorControl : IBaseControl
    {
    }

    public interface IErrorControlExplicit : IErrorControl, IBaseControlExplicit
    {
    }

    public interface IErrorTextControlExplicit : IErrorTextControl, IBaseControlExplicit, IHasHorizontalTextAlignmentBase
    {
    }

    public interface IExplicitGroupErrorText : IBaseControl
    {
        /// <summary>
        /// The only member this file declares is settable, and its interface extends IBaseControl
        /// alone, not IBaseControlExplicit.
        /// </summary>
        DataContract.DataEntry.GroupReference Reference { get; set; }
    }

    public interface IGridExplicit : IGrid, IControlContainerExplicit
    {
    }

    /// <summary>
    /// Reaches IBaseControlExplicit through IRouteItemsSuppressButtonExplicit, the same path that
    /// IPageSuppressButtonExplicit takes.
    /// </summary>
    public interface IGroupSuppressButtonExplicit : IGroupSuppressButton, IRouteItemsSuppressButtonExplicit
    {
    }

    /// <summary>
    /// Extends no interface and declares no member, so implementing it adds nothing beyond the
    /// type's identity.
    /// </summary>
    public interface IHasButtonSize
    {
    }

    /// <summary>
    /// Combines the URI and click contracts of IUriControl with text from
    /// Common.TextMarkup.IHasGetText and a font.
    /// </summary>
    public interface IHyperLink : IUriControl, Common.TextMarkup.IHasGetText, IHasFont
    {
    }

    public interface IHyperLinkExplicit : IHyperLink, IUriControlExplicit
    {
    }

    public interface IImageControl : IUriControl
    {
    }

    public interface IImageControlExplicit : IImageControl, IUriControlExplicit
    {
    }

    /// <summary>
    /// IIndexControl, ILanguageSelector and IParallelTabs each add only a font to IBaseControl.
    /// </summary>
    public interface IIndexControl : IBaseControl, IHasFont
    {
    }

    public interface IIndexControlExplicit : IIndexControl, IBaseControlExplicit
    {
    }

    public interface IIndexItemButton4 : IIndexItemButton
    {
    }

    public interface IIndexItemButton5 : IIndexItemButton
    {
    }

    public interface IIndexItemButtonExplicit : IIndexItemButton, IBaseControlExplicit
    {
    }

    /// <summary>
    /// Explicit base of the input controls: the classification, date, enumeration, lookup, number,
    /// set, string, time and border-input forms all extend it.
    /// </summary>
    public interface IInputControlExplicit : IInputControl, IBaseControlExplicit
    {
    }

    public interface ILanguageButton5 : ILanguageButton
    {
    }

    public interface ILanguageButtonExplicit : ILanguageButton, IBaseControlExplicit
    {
    }

    public interface ILanguageSelector : IBaseControl, IHasFont
    {
    }

    public interface ILanguageSelectorExplicit : ILanguageSelector, IBaseControlExplicit
    {
    }

    public interface ILineExplicit : ILine, IShapeExplicit
    {
    }

    public interface ILookupControl : IInputControl
    {
    }

    public interface ILookupControlExplicit : ILookupControl, IInputControlExplicit
    {
    }

    public interface ILookupTextBox : IInputControl
    {
    }

    public interface ILookupTextBoxExplicit : ILookupTextBox, IInputControlExplicit
    {
    }

    public interface INumberSliderExplicit : INumberSlider, IInputControlExplicit
    {
    }

    public interface INumberTextBox : IInputControl
    {
    }

    public interface INumberTextBoxExplicit : INumberTextBox, IInputControlExplicit
    {
    }

    /// <summary>
    /// Reaches IBaseControl through IRouteItemsErrorText; its Explicit form builds on
    /// IRouteItemsErrorTextExplicit, which adds the alignment base.
    /// </summary>
    public interface IPageErrorText : IRouteItemsErrorText
    {
    }

    public interface IPageErrorTextExplicit : IPageErrorText, IRouteItemsErrorTextExplicit
    {
    }

    public interface IPageInvolvedFieldsControl : IBaseInvolvedFieldsControl
    {
    }

    public interface IPageSuppressButton : IRouteItemsSuppressButton
    {
    }

    public interface IPageSuppressButtonExplicit : IPageSuppressButton, IRouteItemsSuppressButtonExplicit
    {
    }

    /// <summary>
    /// Adds border width and color to the container contract, as ITableControlExplicit does
    /// together with grid lines.
    /// </summary>
    public interface IPanelExplicit : IPanel, IControlContainerExplicit, IHasBorderWidth2, IHasBorderColor
    {
    }

    public interface IParallelButton4 : IParallelButton
    {
    }

    public interface IParallelButton5 : IParallelButton
    {
    }

    public interface IParallelButtonExplicit : IParallelButton, IBaseControlExplicit
    {
    }

    public interface IParallelTabs : IBaseControl, IHasFont
    {
    }

    public interface IParallelTabsExplicit : IParallelTabs, IBaseControlExplicit
    {
    }

    public interface IRectangle : IShape
    {
    }

    public interface IRectangleExplicit : IRectangle, IShapeExplicit
    {
    }

    public interface IResponseControlExplicit : IResponseControl, IBaseControlExplicit
    {
    }

    public interface IRouteItemsErrorTextExplicit : IRouteItemsErrorText, IBaseControlExplicit, IHasHorizontalTextAlignmentBase
    {
    }

    public interface IRouteItemsSuppressButtonExplicit : IRouteItemsSuppressButton, IBaseControlExplicit
    {
    }

    public interface ISetTextBox : IInputControl
    {
    }

    public interface ISetTextBoxExplicit : ISetTextBox, IInputControlExplicit
    {
    }

    public interface ISpecialAnswerButton : ISpecialAnswerControl, IHasGetHorizontalTextAlignment
    {
    }

    public interface ISpecialAnswerButton4 : ISpecialAnswerButton
    {
    }

    public interface ISpecialAnswerButton5 : ISpecialAnswerButton
    {
    }

    public interface ISpecialAnswerControlExplicit : ISpecialAnswerControl, IBaseControlExplicit
    {
    }

    public interface IStringTextBox : IInputControl
    {
    }

    public interface IStringTextBoxExplicit : IStringTextBox, IInputControlExplicit
    {
    }

    /// <summary>
    /// Pairs the base control contract with a control style name, the only use of
    /// IHasControlStyleName in this file.
    /// </summary>
    public interface IStyleBaseControl : IBaseControl, IHasControlStyleName
    {
    }

    public interface ISuppressButton5 : ISuppressButton
    {
    }

    public interface ITableControlExplicit : ITableControl, IControlContainerExplicit, IHasGridLines, IHasBorderWidth2, IHasBorderColor
    {
    }

    public interface ITableRowControlExplicit : ITableRowControl, IControlContainerExplicit
    {
    }

    public interface ITextControl : IBaseControl, IHasGetHorizontalTextAlignment
    {
    }

    public interface ITextControl4 : ITextControl
    {
    }

    /// <summary>
    /// Unlike ITextControl4, which adds nothing, this version adds text from Common.TextMarkup and
    /// a defined vertical alignment.
    /// </summary>
    public interface ITextControl5 : ITextControl, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasVerticalTextAlignmentDefined
    {
    }

    public interface ITextControlExplicit : ITextControl, IBaseControlExplicit, IHasHorizontalTextAlignmentBase
    {
    }

    public interface ITimeControl : IInputControl
    {
    }

    public interface ITimeControlExplicit : ITimeControl, IInputControlExplicit
    {
    }

    /// <summary>
    /// Shared parent of IImageControl and IHyperLink: the click contract of IActionsControl plus a
    /// URI.
    /// </summary>
    public interface IUriControl : IActionsControl, IHasURI
    {
    }

    public interface IUriControlExplicit : IUriControl, IActionsControlExplicit
    {
    }

    public interface IVideoControl : IBaseControl
    {
    }

    /// <summary>
    /// Like IAudioControlExplicit, it goes straight to IBaseControlExplicit with no Explicit parent
    /// in between.
    /// </summary>
    public interface IVideoControlExplicit : IVideoControl, IBaseControlExplicit
    {
    }
}
