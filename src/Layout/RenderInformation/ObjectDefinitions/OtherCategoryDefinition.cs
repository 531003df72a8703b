/*
 * Represents a category that leads to an extra other field. It wraps a plain CategoryDefinition
 * and forwards text, role texts, code, parent and name to it. Without a wrapped category, code
 * reads 0, name reads empty, parent reads null and role texts come from the base. In that state,
 * every setter except Text does nothing.
 */
using System;
using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public class OtherCategoryDefinition : BaseCategoryDefinition
    {
        public OtherCategoryDefinition()
        {
        }

        /// <summary>
        /// Requires otherField; a null one throws ArgumentNullException.
        /// </summary>
        public OtherCategoryDefinition(Meta.ValueTypes.Category category, FieldDefinition otherField)
        {
            Category = new CategoryDefinition(category);
            if (otherField == null)
            {
                throw new ArgumentNullException("otherField");
            }
            OtherField = otherField;
        }


        public FieldDefinition OtherField { get; set; }

        public CategoryDefinition Category { get; set; }

        [DisallowInExpression]
        public override ObjectDefinitionKind Kind
        {
            get { return ObjectDefinitionKind.OtherCategory; }
        }

        #region Delegations

        /// <summary>
        /// Text is stored on this object and also copied to the wrapped category, so both hold the
        /// same definition.
        /// </summary>
        public override TextDefinition Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (Category != null)
                {
                    Category.Text = value;
                }
            }
        }

        public override RoleTextDefinitionCollection RoleTexts
        {
            get { return (Category != null) ? Category.RoleTexts : base.RoleTexts; }
        }

        [XmlAttribute]
        public override int Code
        {
            // The parameterless constructor leaves Category null, so Code reads 0 until a category
            // is assigned.
            get { return (Category != null) ? Category.Code : 0; }
            set
            {
                if (Category != null)
                {
                    Category.Code = value;
                }
            }
        }


        /// <summary>
        /// Parent lives only on the wrapped category, so the Parent assignment done by the
        /// collection's Add lands there.
        /// </summary>
        [XmlIgnore]
        public override FieldDefinition Parent
        {
            get { return (Category != null) ? Category.Parent : null; }
            internal set
            {
                if (Category != null)
                {
                    Category.Parent = value;
                }
            }
        }

        [XmlAttribute]
        public override string Name
        {
            get
            {
                return (Category != null) ? Category.Name : String.Empty;
            }
            set
            {
                if (Category != null)
                {
                    Category.Name = value;
                }
            }
        }
        #endregion
    }
}
