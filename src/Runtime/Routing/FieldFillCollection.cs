/*
 * Collects the fills of a field. The base handles the field's role texts, and category fills are
 * added for enumerations with composed texts, including enumerations used as the member type of a
 * set or an array. Each category role text that has fills gets its own collection in the
 * dictionary, keyed by category code and role.
 */
using System;

using Meta = PritaNor.Blaise.Meta.Runtime;
using Shared = PritaNor.Blaise.Shared.Collections;
using Routing = PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal class FieldFillCollection : RoleTextsFillCollection
    {
        internal FieldFillCollection(Meta.Runtime.IFieldInformation fieldInformation) 
            : this(fieldInformation, true)
        {
        }

        internal FieldFillCollection(Meta.Runtime.IFieldInformation fieldInformation, bool includeRoleTexts)
            : base(fieldInformation.RoleTexts)
        {
            AddFills(fieldInformation.MetaEntity.GetType(fieldInformation.TypeName), fieldInformation.CategoryTexts);
        }

        /// <summary>
        /// A null type adds nothing. A set or array type is followed to its member type with the
        /// same category texts. Only an enumeration whose texts are composed adds fills, and every
        /// other type structure adds none.
        /// </summary>
        private void AddFills(Meta.Runtime.Types.IBaseType type, Meta.Runtime.Texts.ICategoryTextsCollection categoryTexts)
        {
            if (type != null)
            {
                switch (type.TypeStructure)
                {
                    case Meta.Runtime.Types.TypeStructure.Enumeration:
                        Meta.Runtime.Types.IEnumerationType enumerationType = type as Meta.Runtime.Types.IEnumerationType;
                        if (enumerationType.TextType == Meta.Runtime.Types.EnumTextType.Composed)
                        {
                            foreach (Meta.Runtime.Texts.ICategoryTexts categoryText in categoryTexts)
                            {
                                AddFills(categoryText);
                            }
                        }
                        break;
                    case Meta.Runtime.Types.TypeStructure.Set:
                        Meta.Runtime.Types.ISetType setType = type as Meta.Runtime.Types.ISetType;
                        AddFills(type.MetaEntity.GetType(setType.MemberType), categoryTexts);
                        break;
                    case Meta.Runtime.Types.TypeStructure.Array:
                        Meta.Runtime.Types.IArrayType arrayType = type as Meta.Runtime.Types.IArrayType;
                        AddFills(type.MetaEntity.GetType(arrayType.MemberType), categoryTexts);
                        break;
                }
            }
        }

        /// <summary>
        /// For each role text of the category that has fills, gets or creates the collection for
        /// that code and role and adds the fills to it. The fill objects themselves are shared
        /// through the base's set of all fills.
        /// </summary>
        private void AddFills(Meta.Runtime.Texts.ICategoryTexts categoryText)
        {
            foreach (Meta.Runtime.Texts.IRoleTexts roleTexts in categoryText.RoleTexts)
            {
                foreach (Meta.Runtime.Texts.IText text in roleTexts.Texts)
                {
                    if (ContainsFills(text))
                    {
                        AddFills(GetFillsDictionary().GetCollection(
                            categoryText.Code, roleTexts.Role), text);
                    }
                }
            }
        }

        /// <summary>
        /// True when any text in the collection contains fills; the search stops at the first
        /// match. A null or empty collection gives false.
        /// </summary>
        internal static bool ContainsFills(Meta.Runtime.Texts.ITextCollection texts)
        {
            bool result = false;
            if (texts != null)
            {
                for (int i = 0; !result && i < texts.Count; i++)
                {
                    result = ContainsFills(texts[i]);
                }
            }
            return result;
        }
    }
}
