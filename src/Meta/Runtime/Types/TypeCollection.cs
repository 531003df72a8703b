/*
 * Groups type definitions by TypeStructure, keeping one IdentifiableTypeCollection per structure
 * and creating it only when a definition of that structure is first added. Lookups go through
 * GetTypeDefinition, which either finds the name in the structure's bucket or throws a
 * translatable error, and GetType then unwraps the definition's BaseType. The owning MetaEntity is
 * pushed into every sub-collection, both when the property is set and when a new sub-collection is
 * registered. XML writing emits each sub-collection in turn, and reading keeps consuming
 * sub-collection elements until none is ahead; the checksum folds in each structure key followed
 * by that bucket's contents.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Meta.ValueTypes;
using M = PritaNor.Blaise.Meta.Model;
using ST = PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public abstract class TypeCollection : MetaEntityItem, IEnumerable<TypeStructure>
  {
    /// <summary>
    /// Keyed by structure, with at most one collection per key, because registration goes through
    /// Dictionary.Add.
    /// </summary>
    private Dictionary<TypeStructure, IdentifiableTypeCollection> _collection;

    public TypeCollection()
    {
      _collection = new Dictionary<TypeStructure, IdentifiableTypeCollection>();
    }

    public override BasePreparedMetaEntity MetaEntity
    {
      get
      {
        return base.MetaEntity;
      }
      set
      {
        // The base value is stored first so that sub-collections registered later also receive it
        // through the private Add.
        base.MetaEntity = value;
        foreach (var typeCollection in _collection.Values)
        {
          typeCollection.MetaEntity = value;
        }
      }
    }

    internal IBaseType GetType(TypeStructure typeStructure, string typeName)
    {
      return GetType(typeStructure, typeName, true);
    }

    internal ITypeDefinition GetTypeDefinition(TypeStructure typeStructure, string typeName)
    {
      return GetTypeDefinition(typeStructure, typeName, true);
    }

    /// <summary>
    /// A bucket exists but lacks the name when the indexer yields null; that case falls through to
    /// the mustExist check. Example: asking for Integer "Age" with no Integer bucket and mustExist
    /// true throws with the arguments ["Integer", "Age"].
    /// </summary>
    internal ITypeDefinition GetTypeDefinition(TypeStructure typeStructure, string typeName, bool mustExist)
    {
      if (_collection.ContainsKey(typeStructure))
      {
        var result = _collection[typeStructure][typeName];
        if (result != null)
          return result;
      }

      if (mustExist)
      {
        string typeStructureName = Enum.GetName(typeof(TypeStructure), typeStructure);
        throw new BlaiseTranslatableException(
            "Type not found in mapping.", "msgInvalidTypeName", new[] { typeStructureName, typeName }
        );
      }
      return null;
    }
    /// <summary>
    /// Yields null instead of throwing only when mustExist is false and no definition matches.
    /// </summary>
    internal IBaseType GetType(TypeStructure typeStructure, string typeName, bool mustExist)
    {
      var targetTypeDef = GetTypeDefinition(typeStructure, typeName, mustExist);
      return targetTypeDef == null ? null : targetTypeDef.BaseType;
    }


    /// <summary>
    /// Never creates a bucket; returns null when the structure has none.
    /// </summary>
    public IIdentifiableTypeCollection GetCollection(TypeStructure typeStructure)
    {
      return GetCollection(typeStructure, false);
    }

    /// <summary>
    /// With allowCreate, a missing bucket is built and registered through Add, which also hands it
    /// the current MetaEntity.
    /// </summary>
    internal IdentifiableTypeCollection GetCollection(TypeStructure typeStructure, bool allowCreate)
    {
      var result = default(IdentifiableTypeCollection);

      if (_collection.ContainsKey(typeStructure))
      {
        result = _collection[typeStructure];
      }
      else if (allowCreate)
      {
        result = new IdentifiableTypeCollection(typeStructure);
        Add(result);
      }
      return result;
    }

    public bool Contains(TypeStructure typeStructure)
    {
      return _collection.ContainsKey(typeStructure);
    }


    public IEnumerator<TypeStructure> GetEnumerator()
    {
      return _collection.Keys.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return ((IEnumerable)_collection.Keys).GetEnumerator();
    }

    /// <summary>
    /// Dictionary.Add throws if this structure already has a collection; GetCollection checks
    /// ContainsKey before it creates one.
    /// </summary>
    private void Add(IdentifiableTypeCollection types)
    {
      types.MetaEntity = this.MetaEntity;
      _collection.Add(types.TypeStructure, types);
    }

    internal void Add(string hierarchicalName, BaseType baseType)
    {
      if (baseType == null)
        throw new ArgumentNullException("baseType");

      // The bucket is chosen from the base type's own structure, and the definition is stored
      // under the hierarchical name.
      GetCollection(baseType.TypeStructure, true).Add(new DirectTypeDefinition { Name = hierarchicalName, BaseType = baseType });
    }

    /// <summary>
    /// The bucket comes from typeName.TypeStructure; MetaEntity is passed as a
    /// BasePreparedDatamodel, which is null when the owner is some other kind of entity.
    /// </summary>
    internal void Add(string hierarchicalName, BaseTypeName typeName, IEnumerable<M.ISpecialAnswerSetting> settings, string specialAnswerSetId)
    {
      if (typeName == null)
        throw new ArgumentNullException("typeName");

      var etn = new ExtendedTypeName { TypeName = typeName };
      etn.Init(settings, specialAnswerSetId, MetaEntity as BasePreparedDatamodel);
      var etd = new ExtendedTypeDefinition { Name = hierarchicalName, TypeName = etn };
      GetCollection(typeName.TypeStructure, true).Add(etd);
    }

    /// <summary>
    /// Only the BlockName bucket is visited, and each entry's BaseType is cast to BlockType before
    /// its statements are initialised.
    /// </summary>
    public void InitStatements()
    {
      var blocks = GetCollection(TypeStructure.BlockName) as IdentifiableTypeCollection;
      if (blocks != null)
      {
        foreach (var blockdef in blocks)
        {
          (((TypeDefinition)blockdef).BaseType as BlockType).InitStatements();
        }
      }
    }


    protected override string XmlStartElementName
    {
      get { return "TypeCollection"; }
    }

    /// <summary>
    /// The element carries no attributes; all content lives in the sub-collection child elements.
    /// </summary>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {

      foreach (var typeCollection in _collection.Values)
      {
        typeCollection.WriteXml(writer);
      }
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      // Clearing first makes a read replace the current contents instead of merging with them.
      _collection.Clear();
      IdentifiableTypeCollection types;

      do
      {
        // The loop stops at the first element that is not recognised as a sub-collection.
        types = IdentifiableTypeCollection.GetIdentifiableTypeCollectionAhead(reader);
        if (types != null)
        {
          types.ReadXml(reader);
          Add(types);
        }
      } while (types != null);
    }


    /// <summary>
    /// Keys are visited in dictionary enumeration order, and each structure's numeric value is fed
    /// in before its bucket, so equal names under different structures give different checksums.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
    {
      foreach (TypeStructure t in this)
      {
        checksum.Next((uint)t);
        (GetCollection(t) as IdentifiableTypeCollection).UpdateChecksum(checksum, kind, null);
      }
    }
  }
}
