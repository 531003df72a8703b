/*
 * Describes printing to a file as fourteen named properties and turns them to and from a script
 * statement. InitProperties creates each property with its default, and the typed accessors fetch
 * them by name. The PropertyNames array fixes one order: ToString writes values in it,
 * SetParameters reads them back by the same positions, and CopyTo walks it to copy every value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Prints the interview into a file: which layout, language, style and settings to use, the
    /// paper, which parallels and pages to include, and the message shown when it is done.
    /// Script form: Print(...) with the values in the order of PropertyNames.
    /// </summary>
    public class PrintAction : Action
    {
        #region Properties

        /// <summary>
        /// These keys are used both to register each property in InitProperties and to look it up
        /// in the accessors and PropertyNames, so changing one changes the lookup everywhere.
        /// </summary>
        internal const string LayoutSetGroupName = "LayoutSetGroup";
        internal const string LayoutSetName = "LayoutSet";
        internal const string LanguageName = "Language";
        internal const string StyleName = "Style";
        internal const string DataEntrySettingsName = "DataEntrySettings";
        internal const string OrientationName = "Orientation";
        internal const string PaperSizeName = "PaperSize";
        internal const string IncludeKeyParallelName = "IncludeKeyParallel";
        internal const string IncludeMainParallelName = "IncludeMainParallel";
        internal const string IncludeParallelsName = "IncludeParallels";
        internal const string IncludeCurrentParallelName = "IncludeCurrentParallel";
        internal const string PageRangeName = "PageRange";
        internal const string OutputFileNameName = "OutputFileName";
        internal const string SuccessMessageKeyName = "SuccessMessageKey";

        /// <summary>
        /// An entry's position here is its value's position in the script statement, so reordering
        /// it changes how existing script is read. Every name listed is registered by
        /// InitProperties.
        /// </summary>
        private static readonly string[] PropertyNames = {
            LayoutSetGroupName, LayoutSetName, LanguageName, StyleName, DataEntrySettingsName, OrientationName, PaperSizeName,
            IncludeKeyParallelName, IncludeMainParallelName, IncludeParallelsName, IncludeCurrentParallelName, PageRangeName,
            OutputFileNameName, SuccessMessageKeyName };

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.Print;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            // Base properties are added first, then the fourteen print properties.
            base.InitProperties();

            // The seven text values start as empty strings.
            foreach (string name in new[] { LayoutSetGroupName, LayoutSetName, LanguageName, StyleName, DataEntrySettingsName, OutputFileNameName, SuccessMessageKeyName })
                AddProperty(name, new Property<string>(string.Empty) { IsStyleable = false });
            // Defaults are portrait, A4 and all pages. None of the print properties takes its
            // value from a style.
            AddProperty(OrientationName, new Property<PaperOrientation>(PaperOrientation.Portrait) { IsStyleable = false });
            AddProperty(PaperSizeName, new Property<PaperSize>(Types.PaperSize.A4) { IsStyleable = false });
            AddProperty(PageRangeName, new Property<PageRange>(Types.PageRange.AllPages) { IsStyleable = false });
            // All four parallel switches start off, so by default no parallel is included.
            foreach (string name in new[] { IncludeKeyParallelName, IncludeMainParallelName, IncludeParallelsName, IncludeCurrentParallelName })
                AddProperty(name, new Property<bool>(false) { IsStyleable = false });
        }

        /// <summary>
        /// Each accessor casts with as, so it yields null if the property stored under that name
        /// has another type.
        /// </summary>
        public Property<string> LayoutSetGroup { get { return GetProperty(LayoutSetGroupName, true) as Property<string>; } }
        public Property<string> LayoutSet { get { return GetProperty(LayoutSetName, true) as Property<string>; } }
        public Property<string> Language { get { return GetProperty(LanguageName, true) as Property<string>; } }
        public Property<string> Style { get { return GetProperty(StyleName, true) as Property<string>; } }
        public Property<string> DataEntrySettings { get { return GetProperty(DataEntrySettingsName, true) as Property<string>; } }
        public Property<PaperOrientation> Orientation { get { return GetProperty(OrientationName, true) as Property<PaperOrientation>; } }
        public Property<PaperSize> PaperSize { get { return GetProperty(PaperSizeName, true) as Property<PaperSize>; } }
        public Property<bool> IncludeKeyParallel { get { return GetProperty(IncludeKeyParallelName, true) as Property<bool>; } }
        public Property<bool> IncludeMainParallel { get { return GetProperty(IncludeMainParallelName, true) as Property<bool>; } }
        public Property<bool> IncludeParallels { get { return GetProperty(IncludeParallelsName, true) as Property<bool>; } }
        public Property<bool> IncludeCurrentParallel { get { return GetProperty(IncludeCurrentParallelName, true) as Property<bool>; } }
        public Property<PageRange> PageRange { get { return GetProperty(PageRangeName, true) as Property<PageRange>; } }
        public Property<string> OutputFileName { get { return GetProperty(OutputFileNameName, true) as Property<string>; } }
        public Property<string> SuccessMessageKey { get { return GetProperty(SuccessMessageKeyName, true) as Property<string>; } }

        /// <summary>
        /// Writes the Action as a script statement; explicit texts are quoted, other values are
        /// written as they are.
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            // Values come out in PropertyNames order so that they line up with SetParameters.
            var values = PropertyNames.Select(name =>
            {
                Property property = GetProperty(name, true);
                string value = property.ToString();
                // Only explicit text values are quoted with SetQuotes. An expression or a non-text
                // value such as an orientation or a bool is written bare.
                return (property.ValueType == typeof(string) && property.UseExplicit) ? ActionsEventHandler.SetQuotes(value) : value;
            });
            // Values are joined by commas without spaces, giving one entry for each of the
            // fourteen names.
            return string.Format("Print({0})", string.Join(",", values));
        }

        /// <summary>
        /// Sets the Action's parameters from script, in the order ToString writes them; missing
        /// trailing values keep their defaults.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            // Both bounds apply. With three parameters, only LayoutSetGroup, LayoutSet and
            // Language are set and the rest keep their current values. Parameters beyond the
            // fourteenth are ignored.
            for (int i = 0; i < parameters.Count && i < PropertyNames.Length; i++)
                GetProperty(PropertyNames[i], true).SetValue(parameters[i]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            // The base copy runs first.
            base.CopyTo(target);
            PrintAction dest = target as PrintAction;
            // Print values are copied only when the target is itself a PrintAction. Any other
            // action gets just the base part.
            if (dest != null)
            {
                // Each property is copied into the same-named property of the target, explicit
                // state included as the true argument asks.
                foreach (string name in PropertyNames)
                    GetProperty(name, true).CopyTo(dest.GetProperty(name, true), true);
            }
        }
    }
}
