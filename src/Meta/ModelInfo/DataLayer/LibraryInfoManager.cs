/*
 * Reads and writes library entity information through the inherited EntityManager routines,
 * without the settings, language and layout tables that ModelInfoManager also handles.
 */
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public class LibraryInfoManager : EntityManager, ILibraryInfoManager
    {
        internal LibraryInfoManager(ConnectionBase connection, bool isnew)
            : base(connection, isnew)
        {
        }

        public LibraryInfo ReadLibraryInfo()
        {
            LibraryInfo result = new LibraryInfo();
            this.ReadInfo(result);

            return result;
        }

        public void WriteLibraryInfo(LibraryInfo libraryInfo)
        {
            this.WriteEntityInfo(libraryInfo);
        }
    }
}
