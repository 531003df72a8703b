/*
 * Excludes a case unless its record satisfies the daybatch select expression and, when select
 * fields are active, every used select field. An include field must hold exactly its configured
 * value, and an exclude field must not hold it. A field the record lacks, or one that is not a
 * data field, is skipped. The first check that fails returns SelectFields.
 */
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using Convert = PritaNor.Blaise.Data.DataValues.Convert;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Parsing;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;


namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
    public class SelectFieldsFilter : DaybatchFilter
    {
        /// <summary>
        /// The select expression is parsed against this model. When it is null, the expression
        /// check is skipped and every case passes it.
        /// </summary>
        private IDataModel DataModel { get; set; }

        public SelectFieldsFilter(IDaybatchCreator daybatch, IDataModel model) : base(daybatch) { DataModel = model; }

        public override DaybatchFilterResult ApplyFilter(ICatiCase catiCase)
        {
            if (!MatchesSelectExpression(catiCase))
                return DaybatchFilterResult.SelectFields;

            if (UseSelectFields)
            {
                foreach (var selectField in Daybatch.Specification.SelectFieldsCollection.UsedFields())
                {
                    IField field = null;
                    // Missing, null and non-data fields neither include nor exclude the case, so a
                    // field name not found in the record has no effect.
                    if (!catiCase.DataRecord.TryGetField(selectField.Name, out field)) continue;
                    if (field == null) continue;
                    if (!(field is IDataField)) continue;
                    
                    var dataField = field as IDataField;
                    if (selectField.Include)
                    {
                        if (DataFieldMatchesSelectField(dataField, selectField))
                            continue;
                        return DaybatchFilterResult.SelectFields;
                    }
                    
                    //else exclude                        
                    if (!DataFieldMatchesSelectField(dataField, selectField))
                        continue;

                    return DaybatchFilterResult.SelectFields;
                }
            }
            return DaybatchFilterResult.Inclusion;
        }

        private bool DataFieldMatchesSelectField(IDataField dataField, SelectField selectField)
        {
            // The value becomes an untyped string with its quotes removed, then gets an exact
            // ordinal compare. Value A does not match Values "a" or "A,B".
            var value = Convert.ToUntypedString(dataField.Value);
            value = Convert.RemoveQuotes(value);
            var s = selectField.Values;

            // With no Values nothing matches. An include field then excludes every case that has
            // the field, and an exclude field never excludes a case.
            if (s == null)
            { 
                return false;
            }
            return (string.CompareOrdinal(value, s) == 0);

        }

        private bool UseSelectFields
        {
            get
            {
                return Daybatch.Specification.SelectFieldsCollection.Active;
            }
        }

        /// <summary>
        /// This method attempts to match the filter expression for the daybatch case for the questionnaire for the calling of the daybatch.
        /// </summary>
        private bool MatchesSelectExpression(ICatiCase catiCase)
        {
            var expression = Daybatch.Specification.SelectFieldsCollection.SelectExpression;
            if (DataModel != null && !string.IsNullOrEmpty(expression))
            {
                var preparedDataModel = Daybatch.CaseDataProvider.DataModel;
                PritaNor.Blaise.Meta.Model.IExpression ex;
                // The parsed expression is converted for the case data provider's prepared model
                // before it is evaluated on the case record.
                if (new MetaParser().ParseExpression(DataModel, expression, out ex))
                {
                    if (ex != null)
                    {
                        var compiledExpression = PreparedDatamodelCreator.Convert(ex, preparedDataModel);
                        var eval = (catiCase.DataRecord as IHierarchicalRecord).EvalBoolExpression(compiledExpression);
                        // An undefined result counts as no match. An expression that fails to
                        // parse, or parses to null, lets the case pass.
                        return (eval.HasValue && eval.Value);
                    }
                }
            }
            return true;
        }

    }
}
