/*
 * Grid control data contract: columns and rows are GridUnit arrays, children sit in one flat
 * array, and the kind is pinned to Grid. Maximize runs the base step and then recurses into each
 * child. The styling queries all work the same way. Each looks up a named computable property and
 * casts its value to one typed wrapper. It returns whether a usable value was found and passes
 * that value out through the out parameter.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201606Css.BlaiseNamespace)]
    public class Grid201606 : ControlContainer201606, IGrid, IControlContainer, IHasBorderColorDefined, IHasBorderWidthDefined, IHasGridLinesDefined
    {
        /// <summary>
        /// The Kind cannot be changed.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            get { return ControlKind201606.Grid; }
            // The empty setter throws away any assignment, including one made while reading
            // serialized data, so Grid from the getter is the only value ever seen.
            set { }
        }

        [DataMember]
        public GridUnit[] Columns { get; set; }

        [DataMember]
        public GridUnit[] Rows { get; set; }

        [DataMember]
        public BaseControl201606[] Children { get; set; }

        public IEnumerable<IBaseControl> GetChildren()
        {
            // Returns the array itself, not a copy; a null Children gives a null result rather
            // than an empty sequence.
            return Children;
        }

        public override void Maximize()
        {
            base.Maximize();
            if (Children != null)
            {
                foreach (var child in Children)
                {
                    child.Maximize();
                }
            }
        }

        #region Border Styling
        
        public bool BorderColorDefined(out Color borderColor)
        {
            // Cleared first so each false return leaves the out value null.
            borderColor = null;
            var p = GetProperty("BorderColor");
            if (p == null) return false;
            var val = p.Value as ColorPropertyValue201606;
            // A value of another type stored under this name counts as undefined instead of
            // throwing.
            if (val == null) return false;
            borderColor = val.Value;
            return borderColor != null;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = null;
            var p = GetProperty("BorderWidth");
            if (p == null) return false;
            var val = p.Value as ThicknessPropertyValue201606;
            if (val == null) return false;
            borderWidth = val.Value;
            return borderWidth != null;
        }

        public bool GridLinesDefined(out GridType gridLines)
        {
            gridLines = GridType.Unspecified;
            var p = GetProperty("GridLines");
            if (p == null) return false;
            var val = p.Value as GridTypePropertyValue201606;
            if (val == null) return false;
            gridLines = val.Value;
            // Any stored value counts here, so a stored Unspecified still returns true, unlike the
            // colour and border-width checks that reject a null value.
            return true;
        }

        public bool GridLineColorDefined(out Color color)
        {
            color = null;
            var p = GetProperty("GridLineColor");
            if (p == null) return false;
            var val = p.Value as ColorPropertyValue201606;
            if (val == null) return false;
            color = val.Value;
            return color != null;
        }

        public bool GridLineWidthDefined(out int width)
        {
            width = 0;
            var p = GetProperty("GridLineWidth");
            if (p == null) return false;
            var val = p.Value as IntegerPropertyValue201606;
            if (val == null) return false;
            width = val.Value;            
            // A stored 0 returns true and a missing property returns false, both with width 0, so
            // only the return value tells them apart.
            return true;
        }

        #endregion Border Styling
    }
}
