using System;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Groups under which a property of a meta object is shown.
    /// </summary>
    public enum PropertyCategory
    {
        Naming,
        Dependency
    }

    /// <summary>
    /// How a property of a meta object is edited.
    /// </summary>
    public enum PropertyEditor
    {
        Hidden
    }

    /// <summary>
    /// Places a property under a category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyCategoryAttribute : Attribute
    {
        public PropertyCategoryAttribute(PropertyCategory category)
        {
            Category = category;
        }

        public PropertyCategory Category { get; private set; }
    }

    /// <summary>
    /// Names the editor of a property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyEditorAttribute : Attribute
    {
        public PropertyEditorAttribute(PropertyEditor editor)
        {
            Editor = editor;
        }

        public PropertyEditor Editor { get; private set; }
    }

    /// <summary>
    /// How a property is displayed: expandable, expanded, with its text or prepared text expanded.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisplayAttribute : Attribute
    {
        public DisplayAttribute(bool expandable = false, bool expanded = false, bool expandedText = false, bool expandedPreparedText = false)
        {
            Expandable = expandable;
            Expanded = expanded;
            ExpandedText = expandedText;
            ExpandedPreparedText = expandedPreparedText;
        }

        public bool Expandable { get; private set; }
        public bool Expanded { get; private set; }
        public bool ExpandedText { get; private set; }
        public bool ExpandedPreparedText { get; private set; }
    }

    /// <summary>
    /// How a property is edited: its group, whether it is the base value, whether a single item is created.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EditAttribute : Attribute
    {
        public EditAttribute(string group = null, bool isBaseValue = false, bool createSingleItem = false)
        {
            Group = group;
            IsBaseValue = isBaseValue;
            CreateSingleItem = createSingleItem;
        }

        public string Group { get; private set; }
        public bool IsBaseValue { get; private set; }
        public bool CreateSingleItem { get; private set; }
    }

    /// <summary>
    /// Whether a property can be expanded and is expanded at first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExpandedAttribute : Attribute
    {
        public ExpandedAttribute(bool expandable = false, bool isExpanded = false)
        {
            Expandable = expandable;
            IsExpanded = isExpanded;
        }

        public bool Expandable { get; private set; }
        public bool IsExpanded { get; private set; }
    }
}
