/*
 * Defines an other-specify route group whose first route item is the main field and whose later
 * route items are the fields for the named other categories. Value type and special answers come
 * from the main field. Categories and the merged closed answer options are built on first access
 * and then cached.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// Definition of an OtherSpecify route group
    /// </summary>
    public class OtherSpecifyGroupDefinition : GroupDefinition, IFieldDefinition
    {
        /// <summary>
        /// Names of the categories that get an other field, in route order; a name's index plus one
        /// picks its route item.
        /// </summary>
        private List<String> _categoryNames;
        private OtherCategoryDefinitionCollection _categories;
        private ClosedAnswerOptionDefinitionCollection _closedAnswers;


        public OtherSpecifyGroupDefinition()
        {
            _categoryNames = new List<string>();
        }


        [DisallowInExpression]
        public override ObjectDefinitionKind Kind
        {
            get { return ObjectDefinitionKind.OtherSpecifyGroup; }
        }

        public FieldDefinition MainField
        {
            // Null when there are no route items or when the first one is not a FieldDefinition.
            get { return (RouteItems.Count > 0) ? (RouteItems[0] as FieldDefinition) : null; }
        }

        public List<String> CategoryNames
        {
            get { return _categoryNames; }
        }

        public Int32 OtherCategoryIndex(String name)
        {
            for (int i = 0; i < CategoryNames.Count; i++)
            {
                // Matching ignores case, so 'Other' and 'OTHER' give the same index; -1 means no
                // match.
                if (StringComparer.OrdinalIgnoreCase.Equals(name, CategoryNames[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// List of Categories of OtherSpecifyGroup. Needed for matching in expressions.
        /// </summary>
        [XmlArrayItem(typeof(OtherCategoryDefinition))]
        [XmlArrayItem(typeof(CategoryDefinition))]
        public OtherCategoryDefinitionCollection Categories
        {
            get
            {
                // Built once, so names or route items added afterwards do not change the cached
                // collection.
                if (_categories == null)
                {
                    _categories = new OtherCategoryDefinitionCollection(this);
                }
                return _categories;
            }
        }

        /// <summary>
        /// Categories are built from the main field, so they are never written to XML.
        /// </summary>
        public bool ShouldSerializeCategories()
        {
            return false;
        }

        #region IFieldDefinition members

        /// <summary>
        /// List of allowed Special Answers. 
        /// </summary>
        [XmlIgnore]
        public SpecialAnswerDefinitionCollection AllowedSpecialAnswers
        {
            get { return (MainField != null) ? MainField.AllowedSpecialAnswers : null; }
        }

        /// <summary>
        /// List of Closed Answer Options, merged from categories and special answers.
        /// Needed for checking Radio/ChecklistItemChecked.
        /// </summary>
        [XmlIgnore]
        public ClosedAnswerOptionDefinitionCollection ClosedAnswerOptions
        {
            get
            {
                // Combines the categories with the main field's special answers; both are read at
                // first access and then cached.
                if (_closedAnswers == null)
                {
                    _closedAnswers = new ClosedAnswerOptionDefinitionCollection(Categories, AllowedSpecialAnswers);
                }
                return _closedAnswers;
            }
        }

        public PritaNor.Blaise.Meta.ValueTypes.ValueType ValueType
        {
            get { return (MainField != null) ? MainField.ValueType : null; }
        }

        #endregion

        #region IParentBoundReferencedObject Members

        public IEnumerable<IBaseCategoryDefinition> GetCategories()
        {
            return Categories;
        }

        #endregion
    }
}
