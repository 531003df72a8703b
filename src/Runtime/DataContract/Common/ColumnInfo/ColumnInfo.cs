/*
 * Data contract describing one column as three serialized members: Name, FieldName and a
 * ColumnType, in the same contract namespace as ColumnType.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo
{
  [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
  public class ColumnInfo
  {
    [DataMember]
    public String Name { get; set; }

    [DataMember]
    public String FieldName { get; set; }

    [DataMember]
    public ColumnType ColumnType { get; set; }

  } //class
} //namespace
