namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Shared.Collections;
    using ILanguageCollection = PritaNor.Blaise.Meta.Runtime.Texts.ILanguageCollection;
    using IRoleCollection = PritaNor.Blaise.Meta.Runtime.Texts.IRoleCollection;
    using ITextCollection = PritaNor.Blaise.Meta.Runtime.Texts.ITextCollection;

    /// <summary>
    /// Swapping library over datamodel not possible.
    /// we need to have a PreparedLibrary and a PreparedDatamodel interface.
    /// </summary>
    public interface IPreparedMetaEntity : IBasePreparedMetaEntity
    {
    /// <summary>
    /// Indicates all languages that are used within this entity.
    /// Overrides IBasePreparedMetaEntity.
    /// </summary>
    ILanguageCollection Languages { get;}

    /// <summary>
    /// Indicates all texts that are used within this entity.
    /// </summary>
    ITextCollection Texts { get;}

    /// <summary>
    /// Indicates all roles that are used within this entity.
    /// </summary>
    IRoleCollection Roles { get;}
  }
}
