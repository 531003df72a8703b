/*
 * Tells a simple text from a composed one.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
   public enum TextType
   {
      Simple,
      Composed
   }
}
