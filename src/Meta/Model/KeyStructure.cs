/*
 * Kinds of key (primary, secondary and trigram), each a distinct power of two.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum KeyStructure
    {
        Primary = 1,
        Secondary = 2,
        Trigram = 4
    }
}
