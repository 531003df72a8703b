/*
 * Turns rule-engine results into text for an interview page. GetVariableText renders one fill
 * variable's current answer as a display string, and the two converters map validation errors into
 * error elements for the page. ConvertToErrorElementList keeps only a check's "Message" text,
 * while ConvertToErrorElementList2 keeps every named role text of a check as a RoleText. Both
 * converters look up check definitions through the DefinitionResolver and group the check's fills
 * per role. They pass those fills to GetTextFromLanguageTexts, so texts resolve in the requested
 * language and culture. Unfilled or missing values render as an empty string rather than failing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
	public static partial class InterviewPageHelper
	{
		/// <summary>
		/// Looks up variableName in the fill dictionary and formats the answer by its data type. It
		/// returns an empty string when the dictionary is null, when the name is absent, when the
		/// fill is neither a variable fill nor an enumeration fill, or when the answer is not
		/// Filled. An answer data type outside the listed cases throws NotImplementedException.
		/// </summary>
		private static string GetVariableText(string variableName, FillValueDictionary variableToValueDict, string languageName, DefinitionResolver definitionResolver,
			DataType datatype, CultureInfo ci, int numberOfDecimals, bool isRichText)
		{
			string valueText = string.Empty;

			FillValue fillValue = null;
			if ((variableToValueDict != null) && (variableToValueDict.TryGetValue(variableName, out fillValue)))
			{
				var variableFillValue = fillValue as VariableFillValue;
				if (variableFillValue != null)
				{
					BaseAnswerValue answerValue = variableFillValue.Value;
					if ((answerValue == null) || (answerValue.Status != AnswerStatus.Filled))
					{
						return valueText;
					}
					ValueDataType answerDataType = answerValue.AnswerDataType;
					switch (answerDataType)
					{
						case ValueDataType.String:
							var stringAnswerValue = answerValue as StringAnswerValue;
							if (stringAnswerValue == null || stringAnswerValue.AnswerValue == null)
							{
								return valueText;
							}
							// Rich text is returned as stored; plain text is passed through
							// GetEscapedText first.
							if (isRichText)
							{
								valueText = stringAnswerValue.AnswerValue.Value;
							}
							else
							{
								valueText = GetEscapedText(stringAnswerValue.AnswerValue.Value);
							}
							break;
						case ValueDataType.Integer:
							var integerAnswerValue = answerValue as IntegerAnswerValue;
							if (integerAnswerValue == null || (integerAnswerValue.AnswerValue == null))
							{
								return valueText;
							}
							valueText = Convert.ToString(integerAnswerValue.AnswerValue.Value);
							break;
						case ValueDataType.Decimal:
							var decimalAnswerValue = answerValue as DecimalAnswerValue;
							if (decimalAnswerValue == null || (decimalAnswerValue.AnswerValue == null))
							{
								return valueText;
							}
							// Only Real fields use the culture's decimal separator and the fixed
							// decimal count; any other decimal answer goes through
							// Convert.ToString with the current thread culture.
							if (datatype == DataType.Real)
							{
								string dec = ".";
								if (ci != null)
								{
									dec = ci.NumberFormat.NumberDecimalSeparator;
								}
								// The fresh NumberFormatInfo takes only the separator from the
								// culture. Example: 3.14159 with numberOfDecimals 2 and a culture
								// whose separator is "," becomes "3,14" through the F format; with
								// numberOfDecimals 0 the general format gives "3,14159".
								var nfi = new NumberFormatInfo { NumberDecimalSeparator = dec };
								if (numberOfDecimals > 0)
								{
									nfi.NumberDecimalDigits = numberOfDecimals;
									valueText = decimalAnswerValue.AnswerValue.Value.ToString("F", nfi);
								}
								else
								{
									valueText = decimalAnswerValue.AnswerValue.Value.ToString(nfi);
								}
							}
							else
							{
								valueText = Convert.ToString(decimalAnswerValue.AnswerValue.Value);
							}

							break;
						case ValueDataType.Date:
							var dateAnswerValue = answerValue as DateAnswerValue;
							if (dateAnswerValue == null || (dateAnswerValue.AnswerValue == null))
							{
								return valueText;
							}
							var dateValue = dateAnswerValue.AnswerValue.Value;
							// Without a culture the short date pattern of the current thread
							// culture is used.
							if (ci != null)
							{
								valueText = dateValue.ToString(ci.DateTimeFormat.ShortDatePattern);
							}
							else
							{
								valueText = dateAnswerValue.AnswerValue.Value.ToShortDateString();
							}
							break;
						case ValueDataType.Time:
							var timeAnswerValue = answerValue as TimeAnswerValue;
							if (timeAnswerValue == null || (timeAnswerValue.AnswerValue == null))
							{
								return valueText;
							}
							var timeValue = timeAnswerValue.AnswerValue.Value;
							// The TimeSpan is added to today's date only so the DateTime
							// short-time pattern can format it; the date part never reaches the
							// output.
							var dateTimeValue = DateTime.Today.Add(timeValue);
							if (ci != null)
							{
								valueText = dateTimeValue.ToString(ci.DateTimeFormat.ShortTimePattern);
							}
							else
							{
								valueText = dateTimeValue.ToShortTimeString();
							}
							break;
						case ValueDataType.ListOfIntegers:
							var compoundOfIntegerAnswerValue = answerValue as ListOfIntegersAnswerValue;
							if (compoundOfIntegerAnswerValue == null || ((compoundOfIntegerAnswerValue.AnswerValue.Value == null)))
							{
								return valueText;
							}
							// Joins the integers with dots, so a list of 1, 2 and 3 becomes
							// "1.2.3"; an empty list leaves the empty string.
							bool firstTime = true;
							var list = new List<int>(compoundOfIntegerAnswerValue.AnswerValue.Value);
							list.ForEach(i =>
							{
								if (firstTime)
								{
									valueText = i.ToString();
									firstTime = false;
								}
								else
								{
									valueText = valueText + "." + i;
								}
							});
							break;
						default:
							throw new NotImplementedException();
					}
				}
				else
				{
					var enumerationFillValue = fillValue as EnumerationFillValue;
					if (enumerationFillValue != null)
					{
						if (enumerationFillValue.Value != null && enumerationFillValue.Value.Status == AnswerStatus.Filled)
						{
							CategoryDefinition2 catDef = null;
							// An enumeration answer is shown as its category's text in the
							// requested language, with the enumeration's own TextFills applied;
							// when no category definition is found, the raw numeric value is shown
							// instead.
							catDef = definitionResolver.GetCategoryDefinition(enumerationFillValue);
							if (catDef != null)
							{
								valueText = GetTextFromLanguageTexts(catDef.GetTexts(), languageName, enumerationFillValue.TextFills, definitionResolver, ci);
							}
							else
							{
								valueText = Convert.ToString(enumerationFillValue.Value.AnswerValue.Value);
							}
						}
					}
				}
			}

			return valueText;
		}
		
		/// <summary>
		/// Maps each validation error to the matching ErrorElement in input order, and returns null
		/// for a null sequence. Null entries, and entries whose KindOfError does not match their
		/// runtime type, are skipped; an unknown KindOfError throws NotImplementedException.
		/// </summary>
		private static ErrorElement[] ConvertToErrorElementList( IEnumerable<ValidationError2> validationErrors, Guid instrumentId, 
			string language, DefinitionResolver definitionResolver, CultureInfo ci)
		{
			if (validationErrors == null)
			{
				return null;
			}

			var ret = new List<ErrorElement>();
			var ValidationErrors = new List<ValidationError2>(validationErrors);
			foreach (ValidationError2 valError in validationErrors)
			{
				if (valError != null)
				{
					switch (valError.KindOfError)
					{
						case KindOfValidationError.Route:
							if (valError is RouteValidationError2)
							{
								var retValError = new RouteErrorElement();
								ret.Add(retValError);
							}

							break;
						case KindOfValidationError.Check:
							var checkVal = valError as CheckValidationError2;
							if (checkVal != null)
							{
								// Severity is matched by name: the CheckKind member's name is
								// parsed as a CheckSeverity, so Enum.Parse throws
								// ArgumentException if the two enums stop sharing member names.
								var retValError = new CheckErrorElement
								{
									Severity = (CheckSeverity)Enum.Parse(typeof(CheckSeverity), Enum.GetName(typeof(CheckKind), checkVal.Kind)),
									Name = checkVal.Name
								};
								// An empty InvolvedFields array is not copied, so the element
								// keeps its default value.
								if ((checkVal.InvolvedFields != null) && (checkVal.InvolvedFields.Length > 0))
								{
									retValError.InvolvedFields = checkVal.InvolvedFields;
								}
								CheckDefinition3 def = definitionResolver.GetCheckDefinition(checkVal);
								if (def != null)
								{
									// CreateSearchDictionary groups the fills per role; only the
									// group keyed "Message" is used here, and it stays null when
									// absent.
									var searchDictionary = CreateSearchDictionary(checkVal.Fills);
									FillValueDictionary fillValuesMessage = null;
									if (searchDictionary.ContainsKey("Message"))
									{
										fillValuesMessage = searchDictionary["Message"];
									}
									if (def.GetRoleTexts() != null)
									{
										foreach (IRoleTextDefinition roleText in def.GetRoleTexts())
										{
											// Role names compare case-insensitively; if several
											// role texts are named Message, the last one wins.
											if (StringComparer.OrdinalIgnoreCase.Equals(roleText.Role, "Message"))
											{
												retValError.Message = GetTextFromLanguageTexts(roleText.GetLanguageTexts(),
													language, fillValuesMessage, definitionResolver, ci);
											}
										}
									}
								}
								else
								{
									// A missing definition still yields an element, with a
									// placeholder message naming the block type and the index.
									retValError.Message = string.Format("check definition {0}<{1}> not found", checkVal.BlockTypeName, checkVal.Index);
								}
								ret.Add(retValError);
							}
							break;
						case KindOfValidationError.Range:
							var rangeVal = valError as RangeValidationError2;
							if (rangeVal != null)
							{
								// The out-of-range value is wrapped as a StringObjectValue.
								var retValError = new RangeErrorElement { OutOfRangeValue = new StringObjectValue { Value = rangeVal.OutOfRangeValue } };
								ret.Add(retValError);
							}
							break;
						default:
							throw new NotImplementedException();
					}
				}
			}
			return ret.ToArray();
		}

		/// <summary>
		/// Same mapping as ConvertToErrorElementList, except that each check error carries every
		/// named role text of its definition in RoleTexts instead of a single Message string.
		/// </summary>
		private static ErrorElement2[] ConvertToErrorElementList2( IEnumerable<ValidationError2> validationErrors, Guid instrumentId, 
			string language, DefinitionResolver definitionResolver, CultureInfo ci)
		{
			if (validationErrors == null)
			{
				return null;
			}

			var ret = new List<ErrorElement2>();
			var ValidationErrors = new List<ValidationError2>(validationErrors);
			foreach (ValidationError2 valError in validationErrors)
			{
				if (valError != null)
				{
					switch (valError.KindOfError)
					{
						case KindOfValidationError.Route:
							if (valError is RouteValidationError2)
							{
								var retValError = new RouteErrorElement2();
								ret.Add(retValError);
							}

							break;
						case KindOfValidationError.Check:
							var checkVal = valError as CheckValidationError2;
							if (checkVal != null)
							{
								var retValError = new CheckErrorElement2
								{
									Severity = (CheckSeverity)Enum.Parse(typeof(CheckSeverity), Enum.GetName(typeof(CheckKind), checkVal.Kind)),
									Name = checkVal.Name
								};
								if ((checkVal.InvolvedFields != null) && (checkVal.InvolvedFields.Length > 0))
								{
									retValError.InvolvedFields = checkVal.InvolvedFields;
								}
								CheckDefinition3 def = definitionResolver.GetCheckDefinition(checkVal);

								var roleTexts = new List<RoleText>();
								if (def != null)
								{
									var searchDictionary = CreateSearchDictionary(checkVal.Fills);
									if (def.GetRoleTexts() != null)
									{
										foreach (IRoleTextDefinition roleTextDefinition in def.GetRoleTexts())
										{
											// Roles with a null or empty name are skipped, because
											// the role name is the key both for the fill group and
											// for the output.
											if (string.IsNullOrEmpty(roleTextDefinition.Role))
											{
												continue;
											}
											FillValueDictionary fillValuesRoleText = null;
											// Each role gets the fill group stored under its own
											// name; the lookup follows the comparer of the
											// dictionary that CreateSearchDictionary builds.
											if (searchDictionary.ContainsKey(roleTextDefinition.Role))
											{
												fillValuesRoleText = searchDictionary[roleTextDefinition.Role];
											}
											var roleText = new RoleText
											{
												Text = GetTextFromLanguageTexts(roleTextDefinition.GetLanguageTexts(),
													language, fillValuesRoleText, definitionResolver, ci),
												Role = roleTextDefinition.Role
											};
											// Role texts whose resolved text is null are left out,
											// so RoleTexts can be shorter than the definition's
											// list.
											if (roleText.Text != null)
											{
												roleTexts.Add(roleText);
											}

										}
									}
								}
								else
								{
									// Without a definition, the element carries one Message role
									// holding a placeholder that names the block type and the
									// index.
									RoleText roleText;
									roleText = new RoleText
									{
										Text = string.Format("check definition {0}<{1}> not found", checkVal.BlockTypeName, checkVal.Index),
										Role = "Message"
									};
									roleTexts.Add(roleText);

								}
								// RoleTexts is set on every check element, possibly to an empty
								// array.
								retValError.RoleTexts = roleTexts.ToArray();
								ret.Add(retValError);
							}
							break;
						case KindOfValidationError.Range:
							var rangeVal = valError as RangeValidationError2;
							if (rangeVal != null)
							{
								var retValError = new RangeErrorElement2 { OutOfRangeValue = new StringObjectValue { Value = rangeVal.OutOfRangeValue } };
								ret.Add(retValError);
							}
							break;
						default:
							throw new NotImplementedException();
					}
				}
			}
			return ret.ToArray();
		}
	}
}
