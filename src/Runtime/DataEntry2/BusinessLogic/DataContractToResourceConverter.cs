/*
 * Converts data-contract font resources into layout StyleableFontDefinition objects, keyed by
 * name. ConvertFonts creates a case-insensitive dictionary and hands it to AddFonts, which calls
 * ExtractFontDefinition for each name not already present. ExtractFontDefinition copies six font
 * properties through the Fill helpers. Each helper marks its target property as current, sets it
 * to an explicit value, or leaves it untouched.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic{

	class DataContractToResourceConverter{
		/// <summary>
		/// When the source is null the target keeps its existing state; UseCurrent takes precedence
		/// over Value. The three helpers below follow the same rule.
		/// </summary>
		static void FillBlaiseFontBool(PritaNor.Blaise.Runtime.DataContract.Layout.Types.CurrentableBool source, PritaNor.Blaise.Layout.Types.Property<bool> target){
			if(source != null){
				if(source.UseCurrent){
					target.SetCurrent();
				}
				else{
					target.SetTypedExplicit(source.Value);
				}
			}
		}

		static void FillBlaiseFontInt(PritaNor.Blaise.Runtime.DataContract.Layout.Types.CurrentableInt source, PritaNor.Blaise.Layout.Types.Property<int> target){
			if(source != null){
				if(source.UseCurrent){
					target.SetCurrent();
				}
				else{
					target.SetTypedExplicit(source.Value);
				}
			}
		}

		static void FillBlaiseFontString(PritaNor.Blaise.Runtime.DataContract.Layout.Types.CurrentableString source, PritaNor.Blaise.Layout.Types.Property<string> target){
			if(source != null){
				if(source.UseCurrent){
					target.SetCurrent();
				}
				else{
					target.SetTypedExplicit(source.Value);
				}
			}
		}

		static void FillBlaiseFontColor(PritaNor.Blaise.Runtime.DataContract.Layout.Types.CurrentableColor source, PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color> target){
			if(source != null){
				if(source.UseCurrent){
					target.SetCurrent();
				}
				else{
					// The data-contract color is rebuilt component by component in A, R, G, B
					// order.
					target.SetTypedExplicit(new PritaNor.Blaise.Layout.Types.Color(source.Value.A, source.Value.R, source.Value.G, source.Value.B));
				}
			}
		}

		internal static StyleableFontDefinition ExtractFontDefinition(FontDefinitionResourceElement value){
			// A null element or a non-Successful result code yields this default definition rather
			// than null.
			StyleableFontDefinition target = new StyleableFontDefinition();
			if((value != null) && (value.Result.Result == PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult.ResultCode.Successful)){
				PritaNor.Blaise.Runtime.DataContract.Layout.Types.CurrentableFontDefinition source = value.Content;

				FillBlaiseFontBool(source.Bold, target.Bold);
				FillBlaiseFontColor(source.Color, target.Color);
				FillBlaiseFontString(source.Family, target.Family);
				FillBlaiseFontInt(source.Size, target.Size);
				FillBlaiseFontBool(source.Italic, target.Italic);
				FillBlaiseFontBool(source.Underline, target.Underline);
			}
			return target;
		}

		public static IDictionary<string,StyleableFontDefinition> ConvertFonts(IDictionary<string, FontDefinitionResourceElement> fonts){
			// OrdinalIgnoreCase makes keys such as "Title" and "TITLE" the same entry.
			Dictionary<string,StyleableFontDefinition> target = new Dictionary<string, StyleableFontDefinition>(StringComparer.OrdinalIgnoreCase);
			AddFonts(fonts, target);
			return target;
		}

		internal static void AddFonts(IDictionary<string, FontDefinitionResourceElement> fonts, IDictionary<string, StyleableFontDefinition> target){
			// A null fonts dictionary throws here.
			foreach(KeyValuePair<string, FontDefinitionResourceElement> source in fonts){
				// The first entry for a key wins: later duplicates are skipped, not overwritten,
				// so Add never throws on an existing key.
				if(!target.ContainsKey(source.Key)){
					target.Add(source.Key, ExtractFontDefinition(source.Value));
				}
			}
		}
	}
}
