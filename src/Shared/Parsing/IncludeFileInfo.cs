/*
 * Implements IIncludeFileInfo, keeping the name as given separate from FileName. FileName starts
 * empty and is filled in through a setter the interface does not expose.
 */
namespace PritaNor.Blaise.Shared.Parsing
{
    public class IncludeFileInfo : IIncludeFileInfo
    {
        private string _originalName;
        private string _fileName;
        private bool _isSystemFile;

        public IncludeFileInfo(string originalFileName, bool isSystemFile)
        {
            _originalName = originalFileName;
            _isSystemFile = isSystemFile;
            _fileName = string.Empty;
        }

        public string FileName
        {
            get => _fileName;
            set
            {
                // A null value is ignored, so FileName never becomes null.
                if (value != null)
                    _fileName = value;
            }
        }

        public string OriginalName => _originalName;

        public bool IsSystemFile => _isSystemFile;
    }
}
