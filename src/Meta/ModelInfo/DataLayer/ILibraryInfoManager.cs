/*
 * Contract for reading and writing the library-level entity information.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public interface ILibraryInfoManager
    {
        LibraryInfo ReadLibraryInfo();

        void WriteLibraryInfo(LibraryInfo libraryInfo);
    }
}
