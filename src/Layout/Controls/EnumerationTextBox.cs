/*
 * Defines a bordered text box input control for enumerations. It reports
 * ControlKind.EnumerationTextBox and, unlike the drop-down list, registers no system texts,
 * whatever the value type.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Resources;

namespace PritaNor.Blaise.Layout.Controls
{
    public class EnumerationTextBox
        : BorderInputControl
    {
        #region Constructors

        public EnumerationTextBox()
        {
        }

        #endregion

        #region InputControl

        /// <summary>
        /// Empty override: no system texts are added, and the base implementation is not called.
        /// </summary>
        protected override void InitSystemTexts(PritaNor.Blaise.Meta.ValueTypes.ValueType valuetype)
        {
        }

        #endregion

        #region Control

        public override ControlKind Kind
        {
            get { return ControlKind.EnumerationTextBox; }
        }


        #endregion

        #region Default Control Styleable Font

        /// <summary>
        /// Defines the default font for the control without inheriting any defaults from the renderprocess.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new Types.StyleableFontDefinition(false);
        }

        #endregion
    }

}
