using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
namespace PritaNor.Blaise.Meta.Model
{
}
