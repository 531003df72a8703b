/*
 * Serves as the abstract base for constant expressions. ConstBaseExpressionAhead reads the
 * TypeStructure attribute of the current XML element before its content is read. It creates an
 * ArrayConstExpression for arrays and a ConstantExpression for every other value.
 */
namespace PritaNor.Blaise.Meta.Model
{
	using System;
	using System.Xml;


	using PritaNor.Blaise.Shared.Util;
	using PritaNor.Blaise.Meta.Identification;
	using PritaNor.Blaise.Shared.Collections;
	using PritaNor.Blaise.Meta.Expressions;
	using PritaNor.Blaise.Shared.Exceptions;
	using PritaNor.Blaise.Meta.ValueTypes;
	using PritaNor.Blaise.Shared.Resources;


  /// <summary>
  /// Implements a constant.
  /// </summary>
  internal abstract class ConstantBaseExpression : Expression, IConstantBaseExpression
  {
    internal static ConstantBaseExpression ConstBaseExpressionAhead(XmlReader reader)
    {
      TypeStructure ts = XmlMetaConvert.ToTypeStructure(XmlMetaConvert.GetAttribute(reader, XmlTypeStructureName));

      if (ts == TypeStructure.Array)
      {
        return new ArrayConstExpression();
      }
      return new ConstantExpression();
    }

    protected ConstantBaseExpression()
    {
    }
	}
}
