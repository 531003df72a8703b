/*
 * Provides filter strings in the "Description|pattern" form that file open and save dialogs take,
 * covering Blaise files, Blaise 4.x files and common media. Within one filter, several patterns
 * are separated by ";". Combine joins filters with "|", the same separator used between
 * description and pattern, so each filter in the result shows as its own dialog entry.
 */
using System;

namespace PritaNor.Blaise.Constants
{
    public static class FileFilters
    {
        public const string CatiSpecification = "Blaise Cati Specification (*.btrx)|*.btrx";
        public const string DatamodelSource = "Blaise Datamodel Source (*.blax)|*.blax";

        public const string CompiledDatamodel = "Blaise Compiled Datamodel (*.bmix)|*.bmix";
        public const string CompiledLibrary = "Blaise Compiled Library (*.blix)|*.blix";
        public const string Database = "Blaise Database (*.bdbx)|*.bdbx";
        public const string DatabaseView = "Blaise Database View (*.bdvx)|*.bdvx";
        public const string DataInterface = "Blaise Data Interface (*.bdix)|*.bdix";
        public const string GeneralDataInterface = "Blaise General Data Interface (*.bgdi)|*.bgdi";
        public const string SessionDataInterface = "Blaise Session Data Interface (*.bsdi)|*.bsdi";
        public const string AuditTrailDataInterface = "Blaise Audit Trail Data Interface (*.badi)|*.badi";
        public const string CatiDataInterface = "Blaise Cati Data Interface (*.bcdi)|*.bcdi";
        public const string IncludeSource = "Blaise Include Source (*.incx)|*.incx";
        public const string InterviewSettings = "Blaise Interview Settings (*.iset)|*.iset";
        public const string Layoutmodel = "Blaise Layout Specification (*.blax.layout)|*.blax.layout";
        public const string LibrarySource = "Blaise Library (*.libx)|*.libx";
        public const string ResourceDatabase = "Blaise Resource Database (*.blrd)|*.blrd";
        public const string Sql = "SQL Source (*.sql)|*.sql";
        public const string Text = "Text (*.txt,*.*)|*.txt;*.*";
        public const string Solution = "Blaise Solution (*.bsol)|*.bsol";
        public const string Project = "Blaise Project (*.bproj)|*bproj";
        public const string DataBrowseFiles = "Blaise Data Browse File (*.bdix,*.bdvx)|*.bdix;*.bdvx";
        public const string DataFiles = "Blaise Data File (*.bdix)|*.bdix";
        /// <summary>
        /// This constant already holds two description-pattern pairs, so it shows as two dialog
        /// entries. It can still be combined with others because the pairs stay aligned.
        /// </summary>
        public const string Blaise4AndLaterDataFiles = "Blaise 4.x Data File (*.bdb,*.boi)|*.bdb;*.boi|Blaise Data Interface (*.bdix)|*.bdix";
        public const string XMLFiles = "Blaise XML File (*.xml,*.*)|*.xml;*.*";

        public const string Blaise4_oledb_interface = "Blaise OLE DB Interface (*.boi)|*.boi";
        public const string Blaise4_database = "Blaise 4.x Database (*.bdb)|*.bdb";
        public const string Blaise4_datamodel = "Blaise 4.x Compiled Datamodel (*.bmi)|*.bmi";
        public const string Blaise4_DataFiles = "Blaise 4.x Data File (*.bdb,*.boi)|*.bdb;*.boi";
        public const string Blaise4_CatiSpecification = "Blaise 4.x Cati Specification (*.btr)|*.btr";
        
        public const string Applications = "Application (*.exe)|*.exe";
        public const string Zip = "Zip compressed (*.zip)|*.zip";
        public const string AllFiles = "All Files (*.*)|*.*";
        public const string Images = "Image files (*.jpg,*.jpeg,*.gif,*.png,*.bmp)|*.jpg;*.jpeg;*.gif;*.png;*.bmp";
        public const string Videos = "Video files (*.wmv,*.mpg,*.mpeg,*.avi)|*.wmv;*.mpg;*.mpeg;*.avi";
        public const string Audio = "Audio files (*.wav,*.mp3)|*.wav;*.mp3";

        /// <summary>
        /// The string is split over two lines for length. The + of two const strings is folded at
        /// compile time into one constant.
        /// </summary>
        public const string AllMedia = "Media files (*.jpg,*.jpeg,*.gif,*.png,*.bmp,*.wmv,*.mpg,*.mpeg,*.avi,*.wav,*.mp3"
                                       + "|*.jpg;*.jpeg;*.gif;*.png;*.bmp;*.wmv;*.mpg;*.mpeg;*.avi;*.wav;*.mp3";

        /// <summary>
        /// For example, Combine(Zip, AllFiles) gives "Zip compressed (*.zip)|*.zip|All Files
        /// (*.*)|*.*". With no arguments String.Join returns an empty string, and a null array
        /// makes it throw ArgumentNullException. Each argument must be a whole description-pattern
        /// pair, or descriptions and patterns fall out of step.
        /// </summary>
        public static string Combine(params string[] filters)
        {
            return String.Join("|", filters);
        }
    }
}
