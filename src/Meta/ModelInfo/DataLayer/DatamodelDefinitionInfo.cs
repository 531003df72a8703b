namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'DatamodelDefinition' table that resides in a CaMI model.
    /// </summary>
    /// <remarks>
    /// Meta information for a datamodel is stored in multiple language versions in the record.
    /// </remarks>
    public class DatamodelDefinitionInfo
    {
        /// <summary>
        /// Holds the definition for the single language given by LanguageName. A model keeps one
        /// such record per language.
        /// </summary>
        private byte[] _content;
        private string _languageName;

        public string LanguageName
        {
            get { return _languageName; }
            set { _languageName = value; }
        }
        public byte[] Content
        {
            get { return _content; }
            set { _content = value; }
        }


        /// <summary>
        /// Initializes a new instance of the DatamodelDefinitionInfo class.
        /// </summary>
        public DatamodelDefinitionInfo()
        {              
        }
    }
}
