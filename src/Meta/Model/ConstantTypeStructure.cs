/*
 * Structure of a constant value: String 1, Number 2, Boolean 512.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ConstantTypeStructure
    {
        String = 1,
        Number = 2,
        Boolean = 512
    }
}
