/*
 * Wraps another array type and presents its index and member types relative to the wrapper's own
 * type name.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class WrappedArrayType : WrappedComposedType, IArrayType
  {
    internal WrappedArrayType(IArrayType original, ISpecialAnswerSettingCollection firstSettings, IBaseTypeName typeName, IBasePreparedMetaEntity entity, string specialAnswerSetId)
      :base(original, firstSettings, typeName, entity, specialAnswerSetId)
    {
    }

    private IArrayType OriginalArrayType
    {
      get { return Original as IArrayType; }
    }

    public IBaseTypeName IndexType
    {
      get
      {
        // A user-defined index type name is requalified with the wrapper name's external datamodel
        // or library; system names, or a wrapper without a name, return the original index type
        // unchanged.
        IBaseTypeName iTypeName = OriginalArrayType.IndexType;
        if (TypeName != null)
        {
          IUserTypeName uTypeName = iTypeName as IUserTypeName;
          if (uTypeName != null)
          {
            if (TypeName is IExternalTypeName)
            {
              return new ExternalTypeName { DatamodelName = ((IExternalTypeName)TypeName).DatamodelName, TypeName = uTypeName };
            }
            else
            {
              var typeName = TypeName as ILibraryTypeName;
              if (typeName != null)
              {
                return new LibraryTypeName(iTypeName.TypeStructure) { Library = typeName.Library, Name = uTypeName.Name };
              }
            }
          }
        }
        return iTypeName;
      }
    }

    public override IBaseTypeName MemberType
    {
      get
      {
        var origTypeName = base.MemberType;
        // The member type is wrapped in an ExtendedTypeName only when this wrapper has non-empty
        // special-answer settings.
        if (SpecialAnswerSettings != null && !SpecialAnswerSettings.IsEmpty)
        {
          return new ExtendedTypeName { SpecialAnswerSettings = SpecialAnswerSettings, TypeName = origTypeName };
        }
        return origTypeName;
      }
    }

  }
}
