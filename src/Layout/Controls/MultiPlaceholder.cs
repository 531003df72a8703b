/*
 * Base for placeholders that lay out several children in groups, arranged as columns or rows. It
 * adds two properties that cannot be styled or made conditional: the arrangement, whose Value is
 * the number of groups and whose type decides the fill order, and a flag for reserving space. Both
 * are persisted through string or bool XML attributes, each with a ShouldSerialize check. When
 * placed in a table or table row, IsAllowedInside narrows the allowed arrangement to a single
 * column or a single row.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public  abstract class MultiPlaceholder : Placeholder
	{
        #region Construction

	    public MultiPlaceholder()
	    {
	    }

	    protected override void InitProperties()
        {
            base.InitProperties();
            // Both properties opt out of styles and conditional values, so the value stored here
            // is the only one the placeholder uses.
            AddProperty(ArrangementName, new Property<PlaceholderArrangement>(new PlaceholderArrangement())
                                           {
                                               IsStyleable = false,
                                               IsConditionalValueAllowed = false
                                           });

            AddProperty(ReserveSpaceName, new Property<bool>(false)
                                              {
                                                  IsStyleable = false,
                                                  IsConditionalValueAllowed = false
                                              });
        }

        #endregion

        #region Arrangement
        internal const string ReserveSpaceName = "ReserveSpace";
        internal const string ArrangementName = "Arrangement";
        
		[Description ("The arrangement determines whether child elements should be arranged in columns or in rows.")]
        public Property<PlaceholderArrangement> Arrangement
		{
			get { return GetProperty(ArrangementName) as Property<PlaceholderArrangement>; }
		}
			
        [XmlAttribute(AttributeName=ArrangementName)]
        public string ArrangementProperty
        {
            get { return GetArrangement().ToString(); }
            set { Arrangement.SetValue(value); }
        }

		public PlaceholderArrangement GetArrangement()
		{
			return Arrangement.TypedValue;
		}

        /// <summary>
        /// Delegates the decision to the arrangement itself, so whether the attribute is written
        /// depends on PlaceholderArrangement's own notion of a default.
        /// </summary>
        public virtual bool ShouldSerializeArrangementProperty()
        {
			return GetArrangement().ShouldSerializeValueAsString();
        }

        /// <summary>
        /// The table parents are the same two cases in which IsAllowedInside pins the arrangement
        /// to exactly one column or one row, so editing it there would break that rule.
        /// </summary>
        public virtual bool IsArrangementReadOnly()
        {
			return Parent is TableRowControl || Parent is TableControl;
        }
		
		/// <summary>
		/// The arrangement's Value counts groups: an arrangement of 2 Columns yields 2 fill groups.
		/// </summary>
		public int GetNumberOfFillGroups()
		{
			return GetArrangement().Value;
		}

        /// <summary>
        /// Rows fill horizontally and every other arrangement type fills vertically. For example, 3
        /// Rows gives Horizontal, while 2 Columns gives Vertical.
        /// </summary>
        public Orientation GetFillOrder()
		{
			PlaceholderArrangementType type = GetArrangement().ArrangementType;
			if (type == PlaceholderArrangementType.Rows)
			{
				return Orientation.Horizontal;
			}
			
			return Orientation.Vertical;
		}        
        #endregion

		[Description ("This value determines if space should be reserved for off-route items")]
		public Property<bool> ReserveSpace
		{
			get { return GetProperty(ReserveSpaceName) as Property<bool>; }
		}

        [XmlAttribute(AttributeName = ReserveSpaceName)]        
		public bool ReserveSpaceProperty
		{
			get { return ReserveSpace.TypedValue; }
			set { ReserveSpace.SetTypedExplicit(value); }
		}

        /// <summary>
        /// ReserveSpace defaults to false, so the attribute is written only when it is true.
        /// </summary>
        public virtual bool ShouldSerializeReserveSpaceProperty()
        {
            return ReserveSpaceProperty;
        }    
        
        /// <summary>
        /// The base check runs first, and the table rules are applied only if it passes. Parent
        /// kinds other than the two tables keep the base result and its message.
        /// </summary>
        public override bool IsAllowedInside(ControlKind parentControlKind, out string errorMessage)
		{
            var allowedInside = base.IsAllowedInside(parentControlKind, out errorMessage);

			if (allowedInside)
            {
                switch (parentControlKind)
                {
                    case ControlKind.TableControl:
                        {
                            var arrangement = GetArrangement();
                            allowedInside = arrangement.ArrangementType == PlaceholderArrangementType.Columns &&
                                 arrangement.Value == 1;
                            // The message is assigned whether or not the arrangement passed, so
                            // callers should read it only when false is returned.
                            errorMessage =
                                string.Format(
                                    "Placeholder {0} should have 1 Column Arrangement; " +
                                    "It is a child of a TableControl.", GetName());
                        }
                        break;
                    case ControlKind.TableRowControl:
                        {
                            var arrangement = GetArrangement();
                            allowedInside = arrangement.ArrangementType == PlaceholderArrangementType.Rows &&
                                arrangement.Value == 1;
                            errorMessage =
                                string.Format(
                                    "Placeholder {0} should have 1 Row Arrangement; " +
                                    "It is a child of a TableRowControl.", GetName());
                        }
                        break;
                }
            }

			return allowedInside;
		}
    }
}
