/*
 * Info item that holds runtime settings and reports its kind as DataEntrySettingsInfo so callers
 * can tell it apart from other BaseInfo items.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class DataEntrySettingsInfo : BaseInfo
    {
        public RuntimeSettings RuntimeSettings { get; set; }

        public override DataKind Kind
        {
            get
            {
                return DataKind.DataEntrySettingsInfo;
            }
        }

    }
}
