/*
 * Keyed collection of named special answer setting definitions, built with the same base arguments
 * as the per-mode settings collection. Add and Insert check the name with VerifyKey, then create a
 * definition carrying that name and place it. Reading clears the list, takes consecutive
 * SpecialAnswerSettingCollectionDefinition elements, and returns true only when at least one was
 * found.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for SpecialAnswerSettingCollectionDefinitionCollection.
	/// </summary>
	internal class SpecialAnswerSettingCollectionDefinitionCollection : IdentifiableMetaObjectCollection<SpecialAnswerSettingCollectionDefinition, ISpecialAnswerSettingCollectionDefinition>, ISpecialAnswerSettingCollectionDefinitionCollection
    {
		#region Construction

		internal SpecialAnswerSettingCollectionDefinitionCollection()
			: base(true,false)
		{
		}

		#endregion

		#region Overrides

		protected internal override string XmlStartElementName
		{
			get { return "SpecialAnswerSettingCollectionDefinitionCollection"; }
		}

		#endregion

		#region Add/Insert

		public ISpecialAnswerSettingCollectionDefinition Add(string name)
		{
			VerifyKey(name);
            SpecialAnswerSettingCollectionDefinition result = new SpecialAnswerSettingCollectionDefinition()
            {
                Name = name
            };
			Add(result);
			return result;
		}

		public ISpecialAnswerSettingCollectionDefinition Insert(int index, string name)
		{
			VerifyKey(name);
            SpecialAnswerSettingCollectionDefinition result = new SpecialAnswerSettingCollectionDefinition()
            {
                Name = name
            };
			Insert(index, result);
			return result;
		}

		#endregion

        #region XML Reading

        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            Clear();

            while (SpecialAnswerSettingCollectionDefinition.ReadStartElement(reader))
            {
                SpecialAnswerSettingCollectionDefinition item = new SpecialAnswerSettingCollectionDefinition();
                item.ReadXmlContent(reader);

                Add(item);
            }

            return Count > 0;
        }


        #endregion
	}
}
