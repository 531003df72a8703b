/*
 * Text for one language, given as an expression, that also reports a derived language.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IText : IMetaObject
  {
    string Language
    {
      get;
      set;
    }
    IExpression Expression
    {
      get;
      set;
    }
    string DerivedLanguage
    {
      get;
    }
  }
}
