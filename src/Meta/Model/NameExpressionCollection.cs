using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
  internal class NameExpressionCollection : TypedIMetaObjectCollection<NameExpression, INameExpression>, INameExpressionCollection
  {
    private bool _allowParameters;

    internal NameExpressionCollection()
      : base()
    {
    }
    
    protected internal override string XmlStartElementName
    {
      get { return "NameExpressionCollection"; }
    }

    internal bool AllowParameters
    {
      get { return _allowParameters; }
      set { _allowParameters = value; }
    }
    
    internal bool AllowGroups { get; set; }

    protected internal override bool ReadXmlElements(XmlReader reader)
    {
      bool result;
      NameExpression nameExpression;

      do
      {
        nameExpression = ExpressionUtil.ReadExpression(reader, true) as NameExpression;
        if (nameExpression != null)
        {
          Add(nameExpression);
        }
      }
      while (nameExpression != null);
      result = Count > 0;
      return result;
    }

    /// <summary>
    /// Gives the index of the given field name, ignoring case of the fieldname.
    /// </summary>
    /// <param name="fieldName">The field name to search for.</param>
    /// <returns>The zero based index of the given field, or -1 if it can't be found.</returns>
    public int IndexOf(string fieldName)
    {
      int result;

      result = -1;
      for (int i = 0; (i < Count) && (result < 0); i++)
      {
        if (StringComparer.InvariantCultureIgnoreCase.Equals(this[i].ToString(), fieldName))
        {
          result = i;
        }
      }
      return result;
    }

    /// <summary>
    /// Fields are always allowed; groups and parameters only when their flags allow them; any other
    /// kind is rejected.
    /// </summary>
    private bool HasValidKind(int i)
    {
      switch(this[i].Kind)
      {
        case NameKind.Field:
          return true;
        case NameKind.Group:
          return AllowGroups;
        case NameKind.Parameter:
          return AllowParameters;
      }
      return false;
    }
    
    /// <summary>
    /// At most one error is added for each index, checked in the order shown: child errors first,
    /// then a variable index, then the kind.
    /// </summary>
    internal void Validate(IDefinitionsContext context)
    {
      ValidationError validationError;

      BeginValidate();
      for (int i = 0; i < Count; i++)
      {
        if (GetItem(i) != null)
        {
          GetItem(i).Validate(context);
          if (this[i].ValidationErrors.Count > 0)
          {
            validationError = new ValidationError("Child not well defined.", i, "msgChildNotWellDefined", i.ToString());
            ValidationErrors.Add(validationError);
          }
          else if (!AllowParameters && !GetItem(i).IsConstantName)
          {
            validationError = new ValidationError("Field Name may not contain variable index.", i);
            ValidationErrors.Add(validationError);
          }
          else if(!HasValidKind(i))
          {
            validationError = new ValidationError("Invalid field name.", i, "msgInvalidFieldName", this[i].ToString());
            ValidationErrors.Add(validationError);
          }
        }
        else
        {
          validationError = new ValidationError("Child is null.", i, "msgNullChild", i.ToString());
          ValidationErrors.Add(validationError);
        }
      }
    }

    /// <summary>Performs validation on the name expressions in the collection.</summary>
    public override void Validate()
    {
      Validate(null);
    }
    
    /// <summary>Retrieves a specific expression from the collection.</summary>
    /// <param name="index">Offset of the element to retrieve.</param>
    /// <returns>The expression element at the specified offset.</returns>
    /// <remarks>This method is purposely repeated here so that the return type can be covariant.</remarks>
    public INameExpression GetNameExpression(int index)
    {
      return this[index];
    }
  }
}
