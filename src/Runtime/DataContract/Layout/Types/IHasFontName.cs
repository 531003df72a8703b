/*
 * Types that expose a read-write FontName string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface IHasFontName
    {
        string FontName
        {
            get;
            set;
        }
    }
}
