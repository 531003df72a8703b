/*
 * Direction of a parameter: Import, Export or Transit, each a distinct power of two.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ParameterUsage
    {
        Import = 1,
        Export = 2,
        Transit = 4
    }
}
