using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Runtime
{

  /// <summary>
  /// Collection of constant definitions taken from the compiled model; it is also read back from
  /// XML and feeds only the rules checksum.
  /// </summary>
  internal class ConstantDefinitionCollection : IdentifiableSerializableMetaEntityCollection<ConstantDefinition, IConstantDefinition>, IConstantDefinitionCollection
	{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantDefinitionCollection"/> class.
    /// </summary>
    internal ConstantDefinitionCollection() : base(false) 
		{}

	  #endregion Construction

    /// <summary>
    /// Gets the <see cref="ConstantDefinition"/> object instance ahead in reader in <see cref="ConstantDefinition">Constant definition</see> if any.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    protected override ConstantDefinition GetNextItem(XmlReader reader)
    {
      // Returns null when the reader is not on a constant definition element, which ends the read
      // loop of the base collection.
      return ConstantDefinition.ConstantDefinitionAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return "ConstantDefinitionCollection"; }
    }


    #region Internal methods

    /// <summary>
    /// Adds the constant definitions found in the definitions collection.
    /// </summary>
    /// <param name="definitions">The definitions.</param>
    internal void Add(IMetaDefinitionCollection definitions)
    {
      // Walks the definitions recursively, so constants declared inside records, blocks and
      // archetypes are collected as well as those at the top level.
      foreach(IMetaDefinition definition in definitions)
      {
        switch (definition.DefinitionStructure)
        {
          case DefinitionStructure.Record:
          case DefinitionStructure.Block:
          case DefinitionStructure.Archetype:
          {
            // These three structures are assumed to implement IMetaNameScope; the recursion adds
            // the constants of their nested definitions.
            IMetaNameScope asNameScope = definition as IMetaNameScope;
            Add(asNameScope.Definitions);
            break;
          }
          case DefinitionStructure.Constant:
          {
            Model.IConstantDefinition constantDefinition = definition as Model.IConstantDefinition;
            Add(constantDefinition);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Adds the <see cref="Model.IConstantDefinition"/> object instance to the collection.
    /// </summary>
    /// <param name="oldConstant">The <see cref="Model.IConstantDefinition"/> object instance.</param>
    internal void Add(Model.IConstantDefinition oldConstant)
    {
      // The new definition gets the owning meta entity before Init, so Init can already use it.
      ConstantDefinition constantDefinition = new ConstantDefinition();
      constantDefinition.MetaEntity = MetaEntity;
      constantDefinition.Init(oldConstant);
      base.Add(constantDefinition);
    }

    /// <summary>
    /// Updates the RuleChecksum.
    /// </summary>
    /// <param name="checksum">The checksum.</param>
    /// <param name="kind">The kind.</param>
    /// <param name="hasSpecialAnswers">The has special answers.</param>
    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      // Constants count only towards the rules checksum; a data checksum or an empty collection
      // leaves the checksum untouched.
      if ((kind == ChecksumKind.Rules) && (Count > 0))
      {
        // Constants are visited in sorted key order, so the checksum does not depend on the order
        // in which they were added.
        List<string> keys = new List<string>();
        AddSortedKeys(keys);
        foreach (string key in keys)
        {
          // Looking the key up again skips any key with no matching item.
          int index = IndexOf(key);
          if (index >= 0)
          {
            ConstantDefinition constantDefinition = Items[index];
            if (constantDefinition != null)
            {
              constantDefinition.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            }
          }
        }
      }
    }
    #endregion Internal methods

    #region IIDCARSConstantDefinitionCollection Members

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		int IConstantDefinitionCollection.Count
		{
			get { return base.Count; }
		}

		/// <summary>
		/// Gets the <see cref="IConstantDefinition"/> with the specified index.
		/// </summary>
		/// <value></value>
		IConstantDefinition IConstantDefinitionCollection.this[int index]
		{
			get { return base[index]; }
		}

		#endregion
	}
}
