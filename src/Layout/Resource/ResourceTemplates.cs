/*
 * Maps a TemplateTarget to the text used for it: a folder name built from the enum member name,
 * and a readable header with spaces for display. Both methods depend only on their argument and
 * keep no state.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.Resource
{
	public static class ResourceTemplates
	{
		/// <summary>
		/// Joins the member name and "Templates" with no space, so CategoryColumnHeader gives
		/// "CategoryColumnHeaderTemplates". For a value with no named member, Enum.GetName returns
		/// null and the result is just "Templates".
		/// </summary>
		public static string GetFolderName(TemplateTarget templateTarget)
		{
			return Enum.GetName(typeof(TemplateTarget), templateTarget) + "Templates";
		}

		/// <summary>
		/// Returns the header with its words split by spaces, so OtherSpecifyRowHeader gives "Other
		/// Specify Row Header Templates". Each case is spelled out by hand, so a new TemplateTarget
		/// member needs its own case to get spaced words.
		/// </summary>
		public static string GetHeader(TemplateTarget templateTarget)
		{
			switch (templateTarget)
			{
				case TemplateTarget.MasterPage:
					return "Master Page Templates";
				case TemplateTarget.IntroPage:
					return "Intro Page Templates";
				case TemplateTarget.ReceiptPage:
					return "Receipt Page Templates";
				case TemplateTarget.ErrorPage:
					return "Error Page Templates";
				case TemplateTarget.FieldPane:
					return "Field Pane Templates";
				case TemplateTarget.DataValue:
					return "Data Value Templates";
				case TemplateTarget.Category:
					return "Category Templates";
                case TemplateTarget.CategoryColumnHeader:
                    return "Category Column Header Templates";
				case TemplateTarget.SpecialAnswer:
					return "Special Answer Templates";
                case TemplateTarget.SpecialAnswerColumnHeader:
					return "Special Answer Column Header Templates";
				case TemplateTarget.ResponseValue:
					return "Response Value Templates";
				case TemplateTarget.Table:
					return "Table Templates";
				case TemplateTarget.Row:
					return "Row Templates";
				case TemplateTarget.RowHeader:
					return "Row Header Templates";
				case TemplateTarget.FieldRowHeader:
					return "Field Row Header Templates";
				case TemplateTarget.OtherSpecifyRowHeader:
					return "Other Specify Row Header Templates";
				case TemplateTarget.ColumnHeader:
					return "Column Header Templates";
				case TemplateTarget.OtherSpecifyColumnHeader:
					return "Other Specify Column Header Templates";
                case TemplateTarget.OtherCategory:
                    return "Other Category Templates";
                case TemplateTarget.OtherCategoryColumnHeader: 
					return "Other Category Column Header Templates";
				case TemplateTarget.OtherSpecify:
					return "Other Specify Templates";
                case TemplateTarget.AbortPage:
                    return "Abort Page Templates";
                case TemplateTarget.CustomPage:
                    return "Custom Page Templates";
                case TemplateTarget.Language:
                    return "Language Templates";
                case TemplateTarget.Parallel:
                    return "Parallel Templates";
                case TemplateTarget.Section:
                    return "Section Templates";
                case TemplateTarget.IndexItem:
                    return "Index Item Templates";
                case TemplateTarget.FieldProperty:
                    return "Field Property Templates";
                case TemplateTarget.RowGroupColumnHeader:
                    return "Row Group Column Header Templates";
				case TemplateTarget.FieldPropertyCategory:
                    return "Field Property Category Templates";
				// Fallback for targets without a case: the value formats as its member name
				// without spaces, or as its number when it has no name, followed by " Templates".
				default:
					return string.Format("{0} Templates", templateTarget);
			}
		}
	}
}
