/*
 * Same three-member column description as ColumnInfo, but typed with ColumnType2 and declared in
 * the contract namespace that ColumnType2 uses.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo
{
  [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
  public class ColumnInfo2
  {

    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public string FieldName { get; set; }

    [DataMember]
    public ColumnType2 ColumnType { get; set; }

  }
}
