/*
 * Tells a constant text element from a variable one.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
   public enum TextElementStructure
   {
      Constant,
      Variable
   }
}
