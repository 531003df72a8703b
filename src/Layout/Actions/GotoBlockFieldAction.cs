/*
 * Action that names a block field through a single string property, which uses the
 * block-field-name editor and may hold a conditional value. The name is serialized as an XML
 * attribute, and the action writes itself as GotoBlockField(name).
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class GotoBlockFieldAction:Action
    {
        internal const string FieldNameName = "FieldName";

        public override ActionKind Kind
        {
            get { return ActionKind.GotoBlockField; }
        }
       
        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(FieldNameName, new Property<string>(string.Empty)
            {
                IsStyleable=false,
                IsConditionalValueAllowed=true,
                PropertyEditor = PropertyEditor.BlockFieldName
                
            });
        }
        public Property<string> FieldName
        {
            get
            {
                return GetProperty(FieldNameName, true) as Property<string>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = FieldNameName)]
        public string FieldNameProperty
        {
            get
            {
                return FieldName.ToString();
            }
            set
            {
                FieldName.SetValue(value);
            }
        }

        public virtual bool ShouldSerializeFieldNameProperty()
        {
            return !FieldName.HasDefaultValue;
        }

        public string GetFieldName()
        {
            return FieldName.TypedValue;
        }  

      
        /// <summary>
        /// A name set explicitly passes through ActionsEventHandler.SetQuotes before it is placed
        /// inside GotoBlockField(...); other forms are written unchanged.
        /// </summary>
        public override string ToString()
        {
            var value = FieldName.ToString();
            if (FieldName.UseExplicit)
            {
                value = ActionsEventHandler.SetQuotes(value);
            }

            return String.Format("GotoBlockField({0})", value);
        }

        /// <summary>
        /// Exactly one parameter is required; any other count leaves the field name unchanged.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
            {
                FieldName.SetValue(parameters[0]);
            }
        }
        /// <summary>
        /// Copies the name through its string form; nothing happens when the target is another
        /// action type.
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            if(target is GotoBlockFieldAction)
            {
                (target as GotoBlockFieldAction).FieldName.SetValue(FieldName.ToString());
            }
        }
    }
}
