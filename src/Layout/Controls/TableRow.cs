/*
 * Defines a table-row control that gets its type context from a template given to SetTemplate. It
 * hides most inherited properties from the property grid and always reports its column and row
 * indices as read-only. Hiding happens in two places: InitProperties covers properties set up at
 * initialization, and CreateProperty covers properties built later by name.
 */
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class TableRow : VirtualControl
    {
        internal const string RowHeightName = "RowHeight";

        protected override void InitProperties()
        {
            base.InitProperties();

            Name.ShowInPropertyGrid = false;
            Width.ShowInPropertyGrid = false;
            Height.ShowInPropertyGrid = false;
            Enabled.ShowInPropertyGrid = false;
            ScreenReaderTextKey.ShowInPropertyGrid = false;
            ToolTipFontName.ShowInPropertyGrid = false;
            ToolTipKey.ShowInPropertyGrid = false;
            ToolTipText.ShowInPropertyGrid = false;
            Comment.ShowInPropertyGrid = false;
            ColumnIndex.ShowInPropertyGrid = false;
        }

        public void SetTemplate(Template template)
        {
            TypeContextProvider = template;
        }

        protected override Property CreateProperty(string name)
        {
            var result = base.CreateProperty(name);

            // base.CreateProperty can return null for a name it does not build; that null is
            // passed straight back to the caller unchanged.
            if (result != null)
            {
               switch (name)
                {
                    case VisibilityName:
                    case ScreenReaderTextName:
                    case RowSpanName:
                    case ColSpanName:
                    case HorizontalAlignmentName:
                    case VerticalAlignmentName:
                    case BackgroundName:
                    case MarginName:
                    case MinWidthName:
                    case MinHeightName:
                    case MaxWidthName:
                    case MaxHeightName:
                        // Only these layout and accessibility names are hidden; any other property
                        // keeps whatever grid visibility the base gave it.
                        result.ShowInPropertyGrid = false;
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        public override ControlKind Kind
        {
            get { return ControlKind.TableRow; }
        }

        /// <summary>
        /// Both indices are read-only for this control whatever its property values are.
        /// </summary>
        public override bool IsColumnIndexReadOnly()
        {
            return true;
        }

        public override bool IsRowIndexReadOnly()
        {
            return true;
        }
    }
}
