using System;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.Parsing;
using PritaNor.Blaise.Runtime.Db;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
namespace PritaNor.Blaise.Meta.Model
{
}
