/*
 * Builds name expressions that address objects by position: GetItem(i) yields the Items collection
 * indexed by i, and GetChild(grid, i) yields the Children member of the given expression indexed
 * by i.
 */
using System;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Controls
{
    internal static class ParameterDefinitionHelper
    {
        public const string ItemsPropertyName = "Items";
        public const string ChildrenPropertyName = "Children";

        public static NameExpression GetItem(int index)
        {
            return new IndexedNameExpression()
            {
                Collection = new AtomicNameExpression(ItemsPropertyName),
                Index = new IntegerConstantExpression(index)
            };
        }
        public static NameExpression GetChild(NameExpression grid, int index)
        {
            return new IndexedNameExpression()
            {
                Collection = new ComposedNameExpression()
                {
                    Child = ChildrenPropertyName,
                    Parent = grid
                },
                Index = new IntegerConstantExpression(index)
            };
        }
    }
}
