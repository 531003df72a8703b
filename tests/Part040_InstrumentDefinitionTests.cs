/*
 * Checks the property value definitions of a layout instrument: conditional, expression and
 * constant values and the computable property definitions of a page. Owner gives a context whose
 * variable Count is 7, and expressions are evaluated against that context. Several tests serialize
 * with XmlSerializer, read the result back and check the copy. The last test resolves which
 * control a stored definition applies to after a page is read back.
 */
using System.IO;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions;
using PritaNor.Blaise.Layout.Types;
using ConditionalPropertyValue = PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue;
using ExpressionPropertyValue = PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ExpressionPropertyValue;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.InstrumentDefinition
{
    public class Part040_InstrumentDefinitionTests
    {
        /// <summary>The owner a control gives its properties: variables for expressions.</summary>
        private class Owner : IProvideContext
        {
            private readonly Context _context = new Context();

            /// <summary>
            /// Count is 7, so Count &gt; 5 holds and Count + 1 evaluates to 8.
            /// </summary>
            public Owner() { _context.Variables["Count"] = 7; }

            public IContext GetContext() { return _context; }

            /// <summary>
            /// The same Context object serves as both the value context and the type context.
            /// </summary>
            public ITypeContext GetTypeContext() { return _context; }
        }

        [Fact]
        public void ConditionalValue_ReadBackFromXml()
        {
            var value = new ConditionalPropertyValue
            {
                ConditionText = "Count > 5",
                ThenValue = new ExpressionPropertyValue { TypeName = "Int32", ExpressionText = "Count + 1" }
            };
            var serializer = new XmlSerializer(typeof(ConditionalPropertyValue));
            var writer = new StringWriter();
            serializer.Serialize(writer, value);

            var read = (ConditionalPropertyValue)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(value.ConditionText, read.ConditionText);
            Assert.Equal(PropertyValueKind.Expression, read.ThenValue.Kind);
            // The then-branch reads back from XML still as an expression and evaluates to 7 + 1 =
            // 8 in a fresh Owner's context.
            Assert.Equal(8, System.Convert.ToInt32(((ExpressionPropertyValue)read.ThenValue).Expression.Eval(new Owner().GetContext())));
            // No else value was set, and none is read back.
            Assert.Null(read.ElseValue);
        }

        [Fact]
        public void ConditionalValue_TakesTheBranchesOfALayoutProperty()
        {
            var owner = new Owner();
            var property = new Property<Thickness>(new Thickness(0)) { TypeContextProvider = owner };
            // The property holds an IF expression whose branches are texts of a Thickness.
            property.SetValue("{Expression IF Count > 5 THEN '1,2,3,4' ELSE '0' ENDIF}");
            var value = new ConditionalPropertyValue { ConditionText = "Count > 5" };

            // SetValue takes the branches from the property's IF expression, turning the THEN text
            // '1,2,3,4' into a constant typed after the property.
            value.SetValue(property.PropertyValue, owner, owner.GetContext());

            var thenValue = Assert.IsType<ConstantPropertyValue>(value.ThenValue);
            Assert.Equal("Thickness", thenValue.TypeName);
            // The constant's text must equal that of a Thickness built from 1, 2, 3 and 4.
            Assert.Equal(new Thickness(1, 2, 3, 4).ToString(), thenValue.Value.ToString());
        }

        [Fact]
        public void ConstantValue_KeepsTypedValuesAsTypeAndText()
        {
            // Assigning a typed value sets TypeName from the value's type, here Color, and Value
            // gives back an equal Color.
            var value = new ConstantPropertyValue { Value = new Color(255, 255, 0, 0) };

            Assert.Equal("Color", value.TypeName);
            Assert.Equal(new Color(255, 255, 0, 0), value.Value);
        }

        [Fact]
        public void PageDefinition_ReadFromXml_FindsItsComputableControlByPositionOrId()
        {
            var grid = new Grid();
            grid.Name.SetTypedExplicit("root");
            var first = new Button();
            first.Name.SetTypedExplicit("previous");
            var second = new Button();
            second.Name.SetTypedExplicit("next");
            grid.Children.Add(first);
            grid.Children.Add(second);
            // The grid is the page's root control, and its two buttons are children 0 and 1.
            var page = new PageDefinition { Control = grid };
            // The stored position points at the first button; the ID names the second.
            page.ComputablePropertyDefinitions.Add(new ComputablePropertyDefinition(second.ID, new[] { 0 }, "Visibility",
                new ExpressionPropertyValue { TypeName = "Visibility", ExpressionText = "'Collapsed'" }));
            var serializer = new XmlSerializer(typeof(PageDefinition));
            var writer = new StringWriter();
            serializer.Serialize(writer, page);

            var read = (PageDefinition)serializer.Deserialize(new StringReader(writer.ToString()));
            var definition = Assert.Single(read.ComputablePropertyDefinitions);
            // SetValue binds the definition to a control in the read-back tree, and the second
            // button is found even though the stored position points at the first one.
            definition.SetValue(read.Control, new Context());

            // The position is still written as 0, the index of the first child.
            Assert.Equal("0", definition.ControlPositionString);
            Assert.Same(((Grid)read.Control).Children[1], definition.Control);
        }
    }
}
