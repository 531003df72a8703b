using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Blaise data entry renderer provides following data for page construction: 
    /// 1. Layout of the page.
    /// fields and their styles each field text and its rendition, information on special answers.
    /// 2. The display tag containing the primary questions are calculated and ready, controls are 
    ///    bound to primary tags/path, errors are aggregated and rendered, comments and all other aspects.
    /// 3. the page is a complete page ready for rendering.
    /// 4. data needed to construct the page is represented by the collection of controls, do not expect
    ///    to get back all types of html building blocks that Blaise produce.
    /// </summary>

    public interface IInterviewPage
    {
        /// <summary>
        /// This is a method rather than a property, so serializers that only walk properties will
        /// not emit the page's control tree. The root control is the single entry point for the
        /// whole page.
        /// </summary>
        IBaseControl GetControl();
        /// <summary>
        /// Read together with MaxPageIndex. The interface does not enforce PageIndex &lt;=
        /// MaxPageIndex, nor a starting value, so callers must not assume either.
        /// </summary>
        int PageIndex { get; set; }
        /// <summary>
        /// This is the upper bound that PageIndex is compared against. Whether the bound is
        /// inclusive is decided by the producer, not this contract.
        /// </summary>
        int MaxPageIndex { get; set; }
        /// <summary>
        /// This is text describing the datamodel, set alongside the page. It is not derived from
        /// the controls returned by GetControl.
        /// </summary>
        string DatamodelText { get; set; }
    }


}
