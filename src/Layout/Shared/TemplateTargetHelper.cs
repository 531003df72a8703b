using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Shared
{
    /// <summary>
    /// Contains Helper methods for dealing with TemplateTargets
    /// </summary>
    public static class TemplateTargetHelper
    {
        /// <summary>
        /// Determines whether the specified template target is a group target.
        /// </summary>
        /// <param name="templateTarget">The template target.</param>
        /// <returns>
        /// 	<c>true</c> if the specified template target is a group target; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsTemplateTargetForGroup(TemplateTarget templateTarget)
        {
            // Row headers and some column headers are also sub templates; see IsSubTemplate.
            switch (templateTarget)
            {
                case TemplateTarget.Table:
                case TemplateTarget.Row:
                case TemplateTarget.RowHeader:
                case TemplateTarget.OtherSpecifyRowHeader:
                case TemplateTarget.OtherSpecifyColumnHeader:
                case TemplateTarget.OtherSpecify:
                case TemplateTarget.Section:
                case TemplateTarget.RowGroupColumnHeader:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified template target is a page area target
        /// </summary>
        public static bool IsPageAreaTemplate(TemplateTarget templateTarget)
        {
            switch (templateTarget)
            {
                // Only these three count. MasterPage counts as page level but not as page area.
                case TemplateTarget.Language:
                case TemplateTarget.Parallel:
                case TemplateTarget.IndexItem:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified template target is a page level target
        /// </summary>
        public static bool IsPageLevelTemplate(TemplateTarget templateTarget)
        {
            return IsPageAreaTemplate(templateTarget) || templateTarget == TemplateTarget.MasterPage;
        }

        /// <summary>
        /// Determines whether [is template target visible in general template gallery] [the specified template target].
        /// </summary>
        public static bool IsTemplateTargetVisibileInGeneralTemplateGallery(TemplateTarget templateTarget)
        {
            // Group targets are excluded first, then the fixed pages and the field pane. Every
            // other target is shown, including Language, Parallel and IndexItem.
            if (IsTemplateTargetForGroup(templateTarget))
            {
                return false;
            }

            switch (templateTarget)
            {
                case TemplateTarget.MasterPage:
                case TemplateTarget.IntroPage:
                case TemplateTarget.ReceiptPage:
                case TemplateTarget.ErrorPage:
                case TemplateTarget.FieldPane:
                case TemplateTarget.AbortPage:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified template target is a sub template.
        /// </summary>
        public static bool IsSubTemplate(TemplateTarget templateTarget)
        {
            // Only header targets count here, so Row and Table are not sub templates even though
            // they are group targets.
            switch (templateTarget)
            {
                case TemplateTarget.RowHeader:
                case TemplateTarget.OtherSpecifyRowHeader:
                case TemplateTarget.ColumnHeader:
                case TemplateTarget.OtherSpecifyColumnHeader:
                case TemplateTarget.CategoryColumnHeader:
                case TemplateTarget.SpecialAnswerColumnHeader:
                case TemplateTarget.RowGroupColumnHeader:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified template target can have multiple instances in template explorer.
        /// </summary>
        public static bool ShowTemplateTargetOnlyOnceInTemplateExplorer(TemplateTarget templateTarget)
        {
            // Returns true only for Category, SpecialAnswer and OtherCategory; their column header
            // variants return false.
            if (templateTarget == TemplateTarget.Category || templateTarget == TemplateTarget.SpecialAnswer || templateTarget == TemplateTarget.OtherCategory)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified template target can have multiple instances in template explorer.
        /// </summary>
        public static bool CanHaveMultipleImplicitInstructionsInTemplateExplorer(TemplateTarget templateTarget)
        {
            // Unlike ShowTemplateTargetOnlyOnceInTemplateExplorer, this also includes the column
            // header variants and FieldPropertyCategory.
            switch (templateTarget)
            {
                case TemplateTarget.Category:
                case TemplateTarget.SpecialAnswer:
                case TemplateTarget.CategoryColumnHeader:
                case TemplateTarget.SpecialAnswerColumnHeader:
                case TemplateTarget.OtherCategoryColumnHeader:
                case TemplateTarget.OtherCategory:
                case TemplateTarget.FieldPropertyCategory:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether target is similar to the given one.
        /// </summary>
        /// <param name="templateTarget">The template target.</param>
        /// <param name="expectedTemplateTarget">The expected template target.</param>
        public static bool IsSimilarTemplateTarget(TemplateTarget templateTarget, TemplateTarget expectedTemplateTarget)
        {
            // Only an expected ColumnHeader widens the match, and only in this direction. Passing
            // ColumnHeader with CategoryColumnHeader expected returns false. Every other pair must
            // match exactly.
            if (expectedTemplateTarget == TemplateTarget.ColumnHeader)
            {
                switch (templateTarget)
                {
                    case TemplateTarget.ColumnHeader:
                    case TemplateTarget.OtherSpecifyColumnHeader:
                    case TemplateTarget.CategoryColumnHeader:
                    case TemplateTarget.SpecialAnswerColumnHeader:
                    case TemplateTarget.OtherCategoryColumnHeader:
                    case TemplateTarget.RowGroupColumnHeader:
                        return true;
                }
                return false;
            }

            return (templateTarget == expectedTemplateTarget);
        }

        /// <summary>
        /// Determines whether the specified target template is a category target.
        /// </summary>
        public static bool IsCategoryTemplateTarget(TemplateTarget templateTarget)
        {
            // SpecialAnswer and FieldPropertyCategory targets are excluded because they have their
            // own checks below.
            switch (templateTarget)
            {
                case TemplateTarget.Category:
                case TemplateTarget.CategoryColumnHeader:
                case TemplateTarget.OtherCategoryColumnHeader:
                case TemplateTarget.OtherCategory:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether the specified target template is a special answer target.
        /// </summary>
        public static bool IsSpecialAnswerTemplateTarget(TemplateTarget templateTarget)
        {
            if (templateTarget == TemplateTarget.SpecialAnswer || templateTarget == TemplateTarget.SpecialAnswerColumnHeader)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified target template is a field property category target.
        /// </summary>
        public static bool IsFieldPropertyCategoryTemplateTarget(TemplateTarget templateTarget)
        {
            if (templateTarget == TemplateTarget.FieldPropertyCategory)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified target template is a custom page target.
        /// </summary>
        public static bool IsCustomPageTemplateTarget(TemplateTarget templateTarget)
        {
            // ErrorPage and MasterPage are not custom pages, although PageKind lists them
            // alongside these.
            if (templateTarget == TemplateTarget.IntroPage || templateTarget == TemplateTarget.ReceiptPage || templateTarget == TemplateTarget.AbortPage)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the list of all category and special answer template targets.
        /// </summary>
        public static List<TemplateTarget> GetAllCategoryAndSpecialAnswerTemplateTargets()
        {
            // A new list is built on each call, so callers may change it. The order is categories,
            // other categories, special answers, then FieldProperty. FieldPropertyCategory is not
            // included.
            List<TemplateTarget> targets = new List<TemplateTarget>();
            targets.Add(TemplateTarget.Category);
            targets.Add(TemplateTarget.CategoryColumnHeader);
            targets.Add(TemplateTarget.OtherCategory);
            targets.Add(TemplateTarget.OtherCategoryColumnHeader);
            targets.Add(TemplateTarget.SpecialAnswer);
            targets.Add(TemplateTarget.SpecialAnswerColumnHeader);

            targets.Add(TemplateTarget.FieldProperty);

            return targets;
        }

        /// <summary>
        /// Determines whether templates up the specified target template has to be included in later level templates.
        /// </summary>
        public static bool IsLastLevelTemplateTargetToTraverse(TemplateTarget templateTarget)
        {
            // Only FieldPane and Section end the upward traversal.
            if (templateTarget == TemplateTarget.FieldPane || templateTarget == TemplateTarget.Section)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether templates up the specified parent template has to be included in template target level of the specified template target.
        /// </summary>
        public static bool IsLastLevelTemplateTargetToTraverseForParent(TemplateTarget templateTarget, bool parentIsGroup)
        {
            // Only the other-category targets depend on the parent, and for them a group parent
            // ends the traversal. Every other target returns false whatever parentIsGroup is.
            if (templateTarget == TemplateTarget.OtherCategoryColumnHeader || templateTarget == TemplateTarget.OtherCategory)
            {
                return parentIsGroup;
            }
            return false;
        }
    }
}
