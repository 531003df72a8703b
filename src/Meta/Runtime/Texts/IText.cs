/*
 * Base of all texts: each text has a language and a TextType that tells a simple text from a
 * composed one.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IText
    {
        string Language { get; }
        TextType TextType { get; }

        string ToString();
    }
}
