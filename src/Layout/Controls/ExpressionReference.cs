/*
 * A binding slot for one kind of data. Create maps each supported DataKind to a concrete subclass
 * and returns null for any other kind. Clone makes a fresh instance of the same kind through
 * Create, optionally copies the template flag, and then lets CopyTo move state specific to the
 * subclass. ExpressionReferenceCollection copies a list by cloning each entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
  public abstract class ExpressionReference : IBindToDataObject
  {
    DataKind _dataKind;
    IDataObject _dataObject;

    protected ExpressionReference(DataKind datakind)
    {
      _isCreatedByTemplate = false;
      _dataKind = datakind;
    }

    // because we may have a references that belongs to the template and not to the controls (from the screen definition)
    bool _isCreatedByTemplate;
    internal bool IsCreatedByTemplate
    {
      get
      {
        return _isCreatedByTemplate;
      }
      set
      {
        _isCreatedByTemplate = value;
      }
    }
     /// <summary>
     /// Copies nothing here. Subclasses override it, and Clone calls it after creating the copy.
     /// </summary>
     public virtual void CopyTo(ExpressionReference target)
    {
    }

    public static ExpressionReference Create(DataKind datakind)
    {
      // Only the five kinds below have a reference type. Any other kind, such as Field, returns
      // null.
      switch (datakind)
      {
        case DataKind.LayoutModelState:
          return new StateExpressionReference();
        case DataKind.Page:
          return new PageExpressionReference();
        case DataKind.Datamodel:
          return new DatamodelExpressionReference();
        case DataKind.ServerVariables:
           return new ServerVariablesExpressionReference();
        case DataKind.Section:
          return new SectionExpressionReference();
        default:
          return null;
      }
    }

    public virtual ExpressionReference Clone(bool insideTemplate = false)
    {
      ExpressionReference copy = Create(_dataKind);
      // The template flag is copied only when cloning inside a template. Otherwise the copy keeps
      // the false value set by its constructor.
      if (insideTemplate)
      {
        copy.IsCreatedByTemplate = this.IsCreatedByTemplate;
      }
      CopyTo(copy);
      return copy;
    }

    [XmlIgnore]
    public IDataObject DataObject
    {
      get
      {
        return _dataObject;
      }
      set
      {
        // Null values and values of another kind are ignored, so the slot keeps its earlier object
        // and cannot be cleared by assigning null.
        if (value != null && value.Kind == this.DataKind)
        {
          _dataObject = value;
        }
      }
    }

    public DataKind DataKind
    {
      get
      {
        return _dataKind;
      }
    }


    public virtual string Name
    {
      get
      {
        // The name of the enum member, so DataKind.Page gives "Page".
        return Enum.GetName(typeof(DataKind), DataKind);
      }
    }
  }

  public class ExpressionReferenceCollection : List<ExpressionReference>
  {
   /// <summary>
   /// A null target is ignored. Clones are appended without clearing the target first.
   /// </summary>
   public virtual void CopyTo(ExpressionReferenceCollection target, bool insideTemplate = false)
    {
      if (target != null)
      {
        foreach (var reference in this)
        {
          target.Add(reference.Clone(insideTemplate));
        }
      }
    }
  }

}
