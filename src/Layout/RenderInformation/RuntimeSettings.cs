using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class RuntimeSettings
    {
        /// <summary>
        /// When we want the question render loop to refresh after each answer if another question will handle the render.
        /// </summary>
        [XmlAttribute]
        public RefreshMode RefreshMode { get; set; }
        
        /// <summary>
        /// When true, if special values are visible and show their values, the first time the question is seen, no response entered.
        /// </summary>
        [XmlAttribute]
        public bool HideSpecialAnswerFirstTime { get; set; }
        /// <summary>
        /// When true, if special values are visible and show their values, subsequent times after the question is seen with a response entered.
        /// </summary>
        [XmlAttribute]
        public bool HideSpecialAnswerWhenResponse { get; set; }
        /// <summary>
        /// When true, immediately try to solve the default when an error is first raised. False if solving is left up to the user.
        /// </summary>
        [XmlAttribute]
        public bool SolveErrorsImmediately { get; set; }
        /// <summary>
        /// Indication of whether the audit trail should be on, and if so, who gets to see it.
        /// </summary>
        [XmlAttribute]
        public AuditTrailLevel AuditTrailLevel { get; set; }
        /// <summary>
        /// Applying record locks on the data server through this survey.
        /// </summary>
        [XmlAttribute]
        public bool ApplyRecordLocking { get; set; }
        /// <summary>
        /// Where to take the culture to use for displaying format specifiers in live mode. Client means from the client (browser), Server means from the server.
        /// </summary>
        [XmlAttribute]
        public CultureSource CultureSource { get; set; }

        /// <summary>
        /// Defaults: refresh per question, errors solved immediately, client culture, no audit
        /// trail or record locking.
        /// </summary>
        public RuntimeSettings()
        {
            this.RefreshMode = Layout.RenderInformation.RefreshMode.Question;
            this.HideSpecialAnswerFirstTime = false;
            this.HideSpecialAnswerWhenResponse = false;
            this.SolveErrorsImmediately = true;
            this.AuditTrailLevel = AuditTrailLevel.None;
            this.ApplyRecordLocking = false;
            this.CultureSource = Layout.RenderInformation.CultureSource.Client;
        }
    }
}
