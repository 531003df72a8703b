/*
 * A named special answer with general role texts and mode-specific role texts held as children in
 * slots 0 and 1. Both collections are created in the constructor, and they are written after the
 * base elements and read back in that same order. Name validation adds two rules: Empty, in any
 * letter case, is reserved, and when the main context is a data model the name may not equal a
 * mode, role or language name.
 */
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for SpecialAnswer.
	/// </summary>
  internal class SpecialAnswer : NamedMetaObject, ISpecialAnswer, IHasModeRoleTextsCollection
  {
		#region Construction

        internal SpecialAnswer()
        {
            // Child storage must exist before the two collections are put into slots 0 and 1.
            InitChildren();

			roleTextsCollection = new RoleTextsCollection(RoleTextsOwner.SpecialAnswer);
            modeRoleTextsCollection = new ModeRoleTextsCollection(RoleTextsOwner.SpecialAnswer);
		}

		#endregion

		#region Children

		private RoleTextsCollection roleTextsCollection
		{
			get	{ return _children.GetItem(0) as RoleTextsCollection; }
			set	{ _children.SetItem(0, value); }
		}

		#endregion


        #region Mode specific Texts

        private ModeRoleTextsCollection modeRoleTextsCollection
		{
			get { return _children.GetItem(1) as ModeRoleTextsCollection; }
			set	{ _children.SetItem(1, value); }
		}

		#endregion


		#region ISpecialAnswer members

		public IRoleTextsCollection RoleTextsCollection
		{
			get { return roleTextsCollection; }
		}

		public IModeRoleTextsCollection ModeRoleTextsCollection
		{
			get { return modeRoleTextsCollection; }
		}

		#endregion

        #region Overrides

        #region Fields XML

        private const string XmlElementName = "SpecialAnswer";

        #endregion

        protected internal override string XmlStartElementName
        {
            get { return XmlElementName; }
        }

        #region XML Reading

        protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);
		}	

		#endregion

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements (writer, settings);

			roleTextsCollection.WriteXml(writer, settings, true);
		    modeRoleTextsCollection.WriteXml(writer, settings, true);
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
            // The non-short-circuit | makes every reader run even when an earlier one already
            // succeeded; the result is true if any of them read something.
            return base.ReadXmlElements(reader) |  roleTextsCollection.ReadXml(reader, true) | modeRoleTextsCollection.ReadXml(reader, true);
		}

		protected override void ValidateName()
		{
			base.ValidateName ();

            if (StringComparer.OrdinalIgnoreCase.Equals(Name, "Empty"))
            {
                ValidationError empty = new ValidationError("Empty attribute can not be redefined",
                    "msgEmptyRedefined");

                ValidationErrors.Add(empty);
            }


            // Check that name does not contain a name of a mode
            if (ValidationErrors.Count == 0 && MainContext is IDataModel)
            {
                IDataModel dataModel = MainContext as IDataModel;

                // Name is valid mode, role of language
                if (dataModel.Modes.IndexOf(Name) >= 0 ||
                    dataModel.Roles.IsValidRole(Name) ||
                    dataModel.Languages.IndexOf(Name) >= 0)
                {
                    ValidationError duplicate = new ValidationError("Identifier already used",
                        "msgDuplicateIdentifier");

                    ValidationErrors.Add(duplicate);
                }
            }

		}

		/// <summary>
		/// The indices passed match the child slots of the two role text collections.
		/// </summary>
		public override void Validate()
		{
			base.Validate ();

			ValidateChild(RoleTextsCollection, "RoleTextsCollection", 0);
		    ValidateChild(ModeRoleTextsCollection, "ModeRoleTextsCollection", 1);
		}

		#endregion
	}
}
