/*
 * Builds ROUTE statements for fields of a module that its statements do not already route or
 * assign. Generate first loads the field list from the definitions, then walks the statement tree
 * and marks what assignments, ROUTE statements and piping actions already cover. Finally it emits
 * ROUTE statements, or FOR loops over array index ranges, into a separate generated list. The
 * method is KEEP when a statement list was given and ASK when it is null; in the null case CHECK
 * statements are also generated for each check definition. Helper locals, such as loop variables
 * and placeholders for block parameters, are added to the same definitions collection, and a list
 * of enclosing FOR loops carries the loop context during the walk.
 */
using System;
using System.Collections.Generic;
using System.Text;

using PritaNor.Blaise.Meta.Model.Statements;
using PritaNor.Blaise.Meta.Expressions;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.CompareExpressions;

namespace PritaNor.Blaise.Meta.Model
{
    internal class FieldsToKeepManager : MetaObject
    {
        private MetaDefinitionCollection _definitions;
        /// <summary>
        /// May be null. Null selects ASK routing and also turns on CHECK generation in Generate.
        /// </summary>
        private StatementCollection _statements;
        private FieldsToKeepList _fieldsToKeepList;
        /// <summary>
        /// Holds the FOR loops that enclose the statement currently being walked, innermost last.
        /// Generate(ForLoopStatement) pushes and pops entries.
        /// </summary>
        private List<ForLoopStatement> _forLoopStatements;
        /// <summary>
        /// Null until AddGeneratedStatements first runs; GeneratedStatements returns null before
        /// that.
        /// </summary>
        private StatementCollection _generatedStatements;
        /// <summary>
        /// Name of the generated loop variable. AddGeneratedForLoopStatement creates it once and
        /// reuses it, while GenerateCheckStatement replaces it with a new local for each loop
        /// level.
        /// </summary>
        private string _loopVarName;

        internal FieldsToKeepManager(MetaDefinitionCollection definitions, StatementCollection statements)
        {
            _definitions = definitions;
            _statements = statements;

            _fieldsToKeepList = new FieldsToKeepList();
            _forLoopStatements = new List<ForLoopStatement>();
            _generatedStatements = null;
        }

        /// <summary>
        /// Required by MetaObject; not needed here (this class is never serialized)
        /// </summary>
        protected internal override string XmlStartElementName
        {
            get { throw new NotSupportedException(); }
        }
        public override void SetDataModelContext(IMainContext value, bool isMemberOfEntity)
        {
            base.SetDataModelContext(value, isMemberOfEntity);
            // The generated list exists only after Generate, so context changes made before that
            // are applied when it is created.
            if (_generatedStatements != null)
            {
                _generatedStatements.SetDataModelContext(value, isMemberOfEntity);
            }
        }
        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);
            if (_generatedStatements != null)
            {
                _generatedStatements.SetDefinitionsContext(value);
            }
        }

        /// <summary>
        /// Tries the names gl0, gl1, gl2 and so on until one is unused. For example, if gl0 and gl1
        /// already exist as object definitions, the result is gl2.
        /// </summary>
        internal static string GetUniqueLocalName(MetaDefinitionCollection definitions)
        {
            string definitionName = string.Empty;
            GroupDefinition contextGroupDef = null;
            if (definitions.Owner is GroupDefinition)
            {
                contextGroupDef = definitions.Owner as GroupDefinition;
            }
            int num = 0;
            bool exists = true;
            while (exists)
            {
                definitionName = "gl" + num.ToString();
                string strippedName;
                // A name counts as taken if the definitions already hold an object of that name.
                // When the owner is a group, a name defined anywhere in the group's context also
                // counts.
                exists = (definitions.GetDefinition(definitionName, DefinitionKind.Object, false, out strippedName) != null);
                if (exists == false && contextGroupDef != null)
                {
                    exists = contextGroupDef.ContextDefinesName(definitionName);
                }
                num++;
            }
            return definitionName;
        }

        private string GetUniqueLocalName()
        {
            return GetUniqueLocalName(_definitions);
        }

        /// <summary>
        /// Creates a local of number type.
        /// </summary>
        /// <param name="definitions"></param>
        /// <returns></returns>
        internal static string GenerateLoopVariable(MetaDefinitionCollection definitions)
        {
            string loopVarName = GetUniqueLocalName(definitions);
            // The new local is added to the definitions before it is returned. A second call
            // therefore sees it and picks the next free gl name.
            LocalDefinition localloopVar = definitions.Add(loopVarName, DefinitionStructure.Local) as LocalDefinition;
            localloopVar.IsGenerated = true;
            INumberType loopVarType = MetaFactory.CreateBlaiseType(TypeStructure.Number) as INumberType;
            // With zero decimals the local holds whole numbers only, which is what a FOR index
            // needs.
            loopVarType.Decimals = 0;
            localloopVar.BlaiseType = loopVarType;
            return loopVarName;
        }

        private void GenerateLoopVariable()
        {
            _loopVarName = GenerateLoopVariable(_definitions);
        }

        /// <summary>
        /// Makes a placeholder local of the parameter's type so that a generated ROUTE has a
        /// variable to pass. It returns an empty name when paramDef is null.
        /// </summary>
        private string GenerateLocal(IParameterDefinition paramDef)
        {
            string localName = string.Empty;
            if (paramDef != null)
            {
                localName = GetUniqueLocalName();
                LocalDefinition localDef = _definitions.Add(localName, DefinitionStructure.Local) as LocalDefinition;
                localDef.IsGenerated = true;
                localDef.BlaiseType = paramDef.BlaiseType;
            }
            return localName;
        }

        /// <summary>
        /// Adds a generated ROUTE &lt;fieldName&gt &lt;method&gt; statement to the statmentList parameter.
        /// Doesn't add the statement if fieldName is empty.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="method"></param>
        internal void AddGeneratedRouteStatement(StatementCollection statements, string fieldName, RouteMethod method)
        {
            AddGeneratedRouteStatement(statements, fieldName, method, null);
        }

        internal void AddGeneratedRouteStatement(StatementCollection statements, string fieldName, RouteMethod method, IExpression arrayIndexExpression)
        {
            // An empty or null field name adds nothing.
            if (!(string.IsNullOrEmpty(fieldName)))
            {
                RouteStatement routeStat = statements.Add(StatementStructure.Route) as RouteStatement;
                routeStat.IsGenerated = true;
                routeStat.SetDataModelContext(this.MainContext);
                routeStat.SetDefinitionsContext(this.DefinitionsContext);

                AtomicNameExpression atomExpr = ExpressionUtil.CreateNameExpression(fieldName) as AtomicNameExpression;
                if (arrayIndexExpression != null)
                {
                    // With an index, the main field becomes fieldName[index]; for example,
                    // AddGeneratedForLoopStatement passes the loop variable here.
                    INameExpression arrayMember = ExpressionUtil.CreateCollectionMember(atomExpr, arrayIndexExpression, true, false);
                    routeStat.MainField = arrayMember as ILocalNameExpression;
                }
                else
                {
                    routeStat.MainField = atomExpr;
                }

                (routeStat.MainField as Expression).Validate();
                routeStat.Method = method;
                AddParameterValues(routeStat);
            }
        }
        
        /// <summary>
        /// Every generated argument gets this manager's definitions and data model contexts before
        /// it joins a statement.
        /// </summary>
        private void FinishExpression(Expression expr)
        {
            if (expr != null)
            {
                expr.SetDefinitionsContext(this.DefinitionsContext);
                expr.SetDataModelContext(this.MainContext);
            }
        }

        private void AddParameterValues(RouteStatement routeStat)
        {
            // Only a field whose type names a block with parameters gets argument values;
            // otherwise the ROUTE is left without parameters.
            if (routeStat != null && routeStat.MainField != null && routeStat.MainField.Kind == NameKind.Field)
            {
                IBaseFieldInformation fieldInfo = ((IHasFieldInformation)routeStat.MainField).FieldInformation;
                BlockDefinition blockDef;
                if (fieldInfo.BlaiseType.TypeStructure == TypeStructure.Name && (blockDef = (fieldInfo.BlaiseType as INameType).BlockType as BlockDefinition) != null)
                {
                    System.Collections.Generic.IList<MetaDefinition> paramDefs = blockDef.Parameters;
                    if (paramDefs != null && paramDefs.Count > 0)
                    {
                        // Adds exactly one argument per block parameter, in declaration order, so
                        // the argument list lines up with the block's parameter list.
                        for (int paramIndex = 0; paramIndex < paramDefs.Count; paramIndex++)
                        {
                            IExpression paramValue = null;
                            IParameterDefinition paramDef = paramDefs[paramIndex] as IParameterDefinition;

                            // Import parameters get a constant default chosen by type. Any
                            // parameter still without a value after the switch gets a generated
                            // local of its own type; this covers export and transit parameters,
                            // other types, and numbers with no usable constant.
                            if (paramDef.Usage == ParameterUsage.Import)
                            {
                                switch (paramDef.BlaiseType.TypeStructure)
                                {
                                    case TypeStructure.String:
                                        paramValue = ExpressionUtil.CreateConstExpression(string.Empty);
                                        break;

                                    case TypeStructure.Number:
                                        INumberType numType = paramDef.BlaiseType as INumberType;
                                        // Zero is used when the type allows it. Otherwise the
                                        // numeric lower limit is used; for a range of 5..10, zero
                                        // is invalid and the argument becomes 5.
                                        if (numType.IsValid(decimal.Zero))
                                        {
                                            paramValue = ExpressionUtil.CreateConstExpression(0);
                                        }
                                        else if (numType.Ranges != null && numType.Ranges.Count > 0 && numType.MinValue.Kind == RangeLimitKind.Number)
                                        {
                                            paramValue = ExpressionUtil.CreateConstExpression(numType.MinValue.Value);
                                        }
                                        break;

                                    case TypeStructure.Date:
                                        // Builds TODATE(1, 1, 1) as the default date argument.
                                        paramValue = ExpressionUtil.CreateExpression(ExpressionStructure.AppliedFunction) as AppliedFunctionExpression;
                                        (paramValue as AppliedFunctionExpression).FunctionName.Name = "TODATE";
                                        for (int i = 1; i <= 3; i++)
                                        {
                                            (paramValue as AppliedFunctionExpression).Arguments.Add(ExpressionUtil.CreateConstExpression(1));
                                        }
                                        break;

                                    case TypeStructure.Time:
                                        // Builds TOTIME(0, 0, 0) as the default time argument.
                                        paramValue = ExpressionUtil.CreateExpression(ExpressionStructure.AppliedFunction) as AppliedFunctionExpression;
                                        (paramValue as AppliedFunctionExpression).FunctionName.Name = "TOTIME";
                                        for (int i = 1; i <= 3; i++)
                                        {
                                            (paramValue as AppliedFunctionExpression).Arguments.Add(ExpressionUtil.CreateConstExpression(0));
                                        }
                                        break;

                                    case TypeStructure.Enumeration:
                                        IEnumerationType enumType = (paramDef.BlaiseType as IEnumerationType);
                                        // Uses the category that BlaiseType.GetMinValue picks from
                                        // the enumeration's categories.
                                        int catindex = enumType.Categories.IndexOf(BlaiseType.GetMinValue(enumType.Categories));
                                        paramValue = ExpressionUtil.CreateNameExpression(enumType.Categories[catindex].Name);
                                        break;

                                    case TypeStructure.Set:
                                        paramValue = new SetExpression();
                                        break;
                                }
                            }

                            if (paramValue == null)
                            {
                                paramValue = ExpressionUtil.CreateNameExpression(GenerateLocal(paramDef));
                            }

                            FinishExpression(paramValue as Expression);

                            routeStat.ParameterValues.Add(paramValue);
                        }
                        // The whole statement is validated only after all argument values have
                        // been added.
                        routeStat.Validate();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a generated ROUTE &lt;fieldName&gt &lt;method&gt; statement to a FOR Loop within the generated statementslist.
        /// Also adds a generated LOOP VARIABLE to the local definitions.
        /// </summary>
        /// <param name="arrayName"></param>
        /// <param name="method"></param>
        internal void AddGeneratedForLoopStatement(string arrayName, RouteMethod method, int lower, int upper)
        {
            if (!(string.IsNullOrEmpty(arrayName)))
            {
                // Appends to _generatedStatements, which must already exist;
                // AddGeneratedStatements creates it before calling here.
                ForLoopStatement forLoopStat = _generatedStatements.Add(StatementStructure.ForLoop) as ForLoopStatement;
                forLoopStat.IsGenerated = true;

                // The loop variable is created on the first call and then shared by every
                // generated loop. These loops sit side by side in the list and are never nested.
                if (string.IsNullOrEmpty(_loopVarName))
                {
                    GenerateLoopVariable();
                }

                forLoopStat.IndexVariable.Name = _loopVarName;
                forLoopStat.LowerBound = ExpressionUtil.CreateConstExpression(lower);
                forLoopStat.UpperBound = ExpressionUtil.CreateConstExpression(upper);

                // For a range of 3..5 this gives a FOR loop from 3 to 5 whose body routes
                // arrayName indexed by the loop variable.
                AddGeneratedRouteStatement(forLoopStat.Body as StatementCollection, arrayName, method, ExpressionUtil.CreateNameExpression(_loopVarName));

                forLoopStat.Validate();
            }
        }

        private void AddGeneratedStatements(Dictionary<string, FieldToKeepInfo> unRoutableBlocks)
        {
            // Creates the list on the first run and empties it on later runs, so repeated Generate
            // calls do not pile up statements.
            if (_generatedStatements == null)
            {
                _generatedStatements = new StatementCollection();
                _generatedStatements.SetDataModelContext(this.MainContext, false);
                _generatedStatements.SetDefinitionsContext(this.DefinitionsContext);
            }
            else
            {
                _generatedStatements.Clear();
            }
            // Without module statements the generated fields are asked (ASK); with statements they
            // are only kept (KEEP).
            RouteMethod routeMethod = _statements == null ? RouteMethod.Ask : RouteMethod.Keep;
            foreach (KeyValuePair<string, FieldToKeepInfo> kvp in _fieldsToKeepList.Fields)
            {
                // The warning about an unrouted block is raised first, and the ROUTE statements
                // are still generated after it.
                IssueGenerateBlockRouteStatement(kvp.Key, kvp.Value, routeMethod);
                if (kvp.Value.Indices == null)
                {
                    AddGeneratedRouteStatement(_generatedStatements, kvp.Key, routeMethod);
                }
                else
                {
                    // Each index range becomes its own statement. For ranges {2..2, 4..7} this
                    // gives one ROUTE of element 2 and one FOR loop from 4 to 7.
                    foreach (IndexRange indexRange in kvp.Value.Indices)
                    {
                        if (indexRange.MinIndex == indexRange.MaxIndex)
                        {
                            AddGeneratedRouteStatement(_generatedStatements, kvp.Key, routeMethod, ExpressionUtil.CreateConstExpression(indexRange.MinIndex));
                        }
                        else
                        {
                            AddGeneratedForLoopStatement(kvp.Key, routeMethod, indexRange.MinIndex, indexRange.MaxIndex);
                        }
                    }
                }
            }
        }

        private void IssueGenerateBlockRouteStatement(string fieldName, FieldToKeepInfo fieldInfo, RouteMethod routeMethod)
        {
            // Warnings go out only when the main context is a DataModel.
            DataModel dm = MainContext as DataModel;
            if (dm != null)
            {
                if (fieldInfo.TypeIsBlock)
                {
                    // A block field triggers a warning in KEEP mode, or whenever its block has
                    // import or transit parameters.
                    if (_statements != null || fieldInfo.HasImportOrTransitParameters)
                    {
                        WarningEventArgs warning = GetBlockRoutingMessage(fieldName, fieldInfo, routeMethod);
                        dm.IssueWarning(warning);
                    }
                }
            }
        }

        internal static bool ArrayIndexIsValueConstant(ICollectionMember arrayMember)
        {
            // True only for an index that is a constant expression, such as a[3]; a name or other
            // expression gives false.
            return arrayMember != null && arrayMember.Index.ExpressionStructure == ExpressionStructure.Constant;
        }

        internal static bool Contains(IAppliedFunctionExpression expression, IAtomicNameExpression atomicName)
        {
            if (expression != null)
            {
                foreach (IExpression arg in expression.Arguments)
                {
                    if (Contains(arg, atomicName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks for atomicName anywhere in the expression, comparing names without regard to case.
        /// It descends into collection members (both collection and index), composed names (parent
        /// and child) and function arguments; any other expression structure yields false.
        /// </summary>
        internal static bool Contains(IExpression expression, IAtomicNameExpression atomicName)
        {
            if (expression != null)
            {
                switch (expression.ExpressionStructure)
                {
                    case ExpressionStructure.CollectionMember:
                        return Contains((expression as ICollectionMember).Collection, atomicName) ||
                            Contains((expression as ICollectionMember).Index, atomicName);

                    case ExpressionStructure.Name:
                        return StringComparer.OrdinalIgnoreCase.Equals((expression as IAtomicNameExpression).Name, atomicName.Name);

                    case ExpressionStructure.ComposedName:
                        return Contains((expression as IComposedName).Parent, atomicName) ||
                            Contains((expression as IComposedName).Child, atomicName);

                    case ExpressionStructure.AppliedFunction:
                        return Contains(expression as IAppliedFunctionExpression, atomicName);

                    default:
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Marks arrays or arraymembers of which elements can be indexed by loopvariables or expressions containing loopvariables.
        /// </summary>
        /// <param name="arrayMember"></param>
        private void MarkLeftHandSideAlreadyKept(ICollectionMember arrayMember)
        {
            // A constant index marks just that element, using its text form.
            if (ArrayIndexIsValueConstant(arrayMember))
            {
                _fieldsToKeepList.MarkAlreadyKept(arrayMember.ToString());
            }
            else
            {
                IIndexType indexBlaiseType = null;
                IArrayType arrType = TypeUtils.Unfold(arrayMember.Collection.BlaiseType) as IArrayType;

                // A non-constant index on a collection that has no array type is treated as an
                // error.
                if (arrType == null)
                {
                    throw new ArgumentException(string.Format("FieldsToKeepManager.MarkLefthandSideAlreadyKept: Collection {0} does not have an arraytype", arrayMember.ToString()));
                }

                IIndexType arrIndexType = arrType.IndexType as IIndexType;
                // When the index is a name of an index type, only the overlap of that type's range
                // with the array's range is marked. For example, array 1..10 with an index typed
                // 3..20 marks 3..10. If the array has no upper bound, nothing is marked in this
                // case.
                if (arrayMember.Index.ExpressionStructure == ExpressionStructure.Name)
                {
                    if (arrayMember.Index.BlaiseType.IsIndexType)
                    {
                        indexBlaiseType = arrayMember.Index.BlaiseType as IIndexType;
                        if (indexBlaiseType != null)
                        {
                            if (arrIndexType.MaxIndex.HasValue)
                            {
                                int maxIndex = Math.Min(indexBlaiseType.MaxIndex.Value, arrIndexType.MaxIndex.Value);
                                _fieldsToKeepList.MarkAlreadyKept(arrayMember.Collection.ToString(), Math.Max(indexBlaiseType.MinIndex, arrIndexType.MinIndex), maxIndex);
                            }
                        }
                    }
                }
                // If the index is any other expression, or is not of an index type, the whole
                // index range of the array is marked.
                if (indexBlaiseType == null)
                {
                    _fieldsToKeepList.MarkAlreadyKept(arrayMember.Collection.ToString(), arrIndexType.MinIndex, arrIndexType.MaxIndex.Value);
                }
            }
        }

        private void MarkLeftHandSideAlreadyKept(INameExpression leftHandSide)
        {
            // Only field names are tracked; locals and other name kinds are ignored.
            if (leftHandSide.Kind == NameKind.Field)
            {
                ICollectionMember arrayMember = null;
                if (leftHandSide is IComposedName)
                {
                    // For arr[i].x the array element arr[i] is what counts. For blk.x, where the
                    // parent is not an array member, the whole parent is marked and the method
                    // stops.
                    if ((leftHandSide as IComposedName).Parent is ICollectionMember)
                    {
                        arrayMember = (leftHandSide as IComposedName).Parent as ICollectionMember;
                    }
                    else
                    {
                        _fieldsToKeepList.MarkAlreadyKept((leftHandSide as IComposedName).Parent.ToString());
                        return;
                    }
                }
                if (leftHandSide is ICollectionMember)
                {
                    arrayMember = leftHandSide as ICollectionMember;
                }
                if (arrayMember == null)
                {
                    _fieldsToKeepList.MarkAlreadyKept(leftHandSide.ToString());
                    return;
                }
                // Outside any FOR loop, the array-member overload decides which range to mark.
                if (_forLoopStatements.Count == 0)
                {
                    MarkLeftHandSideAlreadyKept(arrayMember);
                }
                else
                {
                    // Inside loops, each enclosing loop whose variable appears in the index marks
                    // that loop's range, and only when both its bounds can be found. Outside that
                    // case, a constant index marks the single element. An index that is neither
                    // marks nothing.
                    foreach (ForLoopStatement forLoop in _forLoopStatements)
                    {
                        if (Contains(arrayMember.Index, forLoop.IndexVariable))
                        {
                            int lowerMinimum;
                            int? upperMaximum;
                            if (forLoop.GetLowerMinimum(out lowerMinimum) && forLoop.GetUpperMaximum(out upperMaximum))
                            {
                                _fieldsToKeepList.MarkAlreadyKept(arrayMember.Collection.ToString(), lowerMinimum, upperMaximum.Value);
                            }
                        }
                        else if (ArrayIndexIsValueConstant(arrayMember))
                        {
                            _fieldsToKeepList.MarkAlreadyKept(arrayMember.ToString());
                        }
                    }
                }
            }
        }

        private void Generate(ForLoopStatement forLoopStat)
        {
            // Pushing before the body and popping after gives the body's statements the full set
            // of enclosing loops.
            _forLoopStatements.Add(forLoopStat);
            Generate(forLoopStat.Body as StatementCollection);
            _forLoopStatements.Remove(forLoopStat);
        }

        private void Generate(IfThenElseStatement ifThenElseStat)
        {
            if (ifThenElseStat.ThenBranch != null)
            {
                Generate(ifThenElseStat.ThenBranch as StatementCollection);
            }
            if (ifThenElseStat.ElseBranch != null)
            {
                Generate(ifThenElseStat.ElseBranch.Statements as StatementCollection);
            }
        }

        private void Generate(AssignmentStatement assignmentStat)
        {
            MarkLeftHandSideAlreadyKept(assignmentStat.LeftHandSide);
        }

        private void Generate(RouteStatement routeStat)
        {
            if (routeStat.MainField.Kind == NameKind.Field)
            {
                IExpression parameterExpr = routeStat.MainField;
                if (parameterExpr.BlaiseType.TypeStructure == TypeStructure.Name)
                {
                    if ((parameterExpr.BlaiseType as INameType).BlockType != null)
                    {
                        System.Collections.Generic.IList<MetaDefinition> blockParams = ((parameterExpr.BlaiseType as INameType).BlockType as BlockDefinition).Parameters;
                        if (blockParams != null)
                        {
                            // Export and transit arguments receive values from the routed block,
                            // so they count as already kept. The loop is driven by the number of
                            // arguments and matches each one to the block parameter at the same
                            // position.
                            IExpressionCollection paramValues = routeStat.ParameterValues;

                            for (int paramIndex = 0; paramIndex < paramValues.Count; paramIndex++)
                            {
                                IParameterDefinition paramDef = blockParams[paramIndex] as IParameterDefinition;
                                if ((paramDef.Usage == ParameterUsage.Export) || (paramDef.Usage == ParameterUsage.Transit))
                                {
                                    _fieldsToKeepList.MarkAlreadyKept(paramValues[paramIndex].ToString());
                                }
                            }
                        }
                    }
                }
            }

            //ROUTE <mainfield>
            if (routeStat.MainField.Kind == NameKind.Field || routeStat.MainField.Kind == NameKind.Group)
            {
                ForLoopStatement forLoopStat = null;
                if (_forLoopStatements.Count > 0)
                {
                    forLoopStat = _forLoopStatements[_forLoopStatements.Count - 1];
                }
                ICollectionMember collMember = routeStat.MainField as ICollectionMember;
                if (forLoopStat != null && collMember != null)
                {
                    int lowerIndex;
                    int? upperIndex;
                    if (forLoopStat.GetLowerMinimum(out lowerIndex) && forLoopStat.GetUpperMaximum(out upperIndex))
                    {
                        _fieldsToKeepList.MarkAlreadyKept(collMember.Collection.ToString(), lowerIndex, upperIndex.Value);
                    }
                }
                else
                {
                    _fieldsToKeepList.MarkAlreadyKept(routeStat.MainField.ToString());
                }
            }
        }

        private void Generate(StatementCollection statements)
        {
            if (statements != null)
            {
                // Only assignments, ROUTE, FOR, IF and piping statements affect marking; other
                // statement kinds are skipped.
                foreach (Statement stat in statements)
                {
                    switch (stat.StatementStructure)
                    {
                        case StatementStructure.Assignment:
                            Generate(stat as AssignmentStatement);
                            break;

                        case StatementStructure.Route:
                            Generate(stat as RouteStatement);
                            break;

                        case StatementStructure.ForLoop:
                            Generate(stat as ForLoopStatement);
                            break;

                        case StatementStructure.IfThenElse:
                            Generate(stat as IfThenElseStatement);
                            break;

                        case StatementStructure.Piping:
                            // Only the first action of a piping statement is examined, and it is
                            // treated as a ROUTE.
                            Generate((stat as PipingStatement).FirstAction as RouteStatement);
                            break;
                    }
                }
            }
        }

        internal WarningEventArgs GetBlockRoutingMessage(string fieldName, FieldToKeepInfo fkInfo, RouteMethod routeMethod)
        {
            string strippedName;
            // The warning is tied to the definition found under fieldName in the definitions
            // collection.
            WarningEventArgs warning = new WarningEventArgs(_definitions.GetDefinition(fieldName, DefinitionKind.Object, false, out strippedName));

            if (fkInfo.Indices != null && fkInfo.Indices.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // Lists the index ranges separated by commas. Indices {1..3, 5} give the text "1
                // .. 3, 5".
                foreach (IndexRange ir in fkInfo.Indices)
                {
                    if (!string.IsNullOrEmpty(sb.ToString()))
                    {
                        sb.Append(", ");
                    }
                    if (ir.MinIndex != ir.MaxIndex)
                    {
                        sb.Append(ir.MinIndex.ToString() + " .. " + ir.MaxIndex.ToString());
                    }
                    else
                    {
                        sb.Append(ir.MinIndex.ToString());
                    }
                }
                // The text key depends on whether the block has import or transit parameters, and
                // the parameters are the field name, the index text and the route method.
                warning.TextKey = fkInfo.HasImportOrTransitParameters ? "msgParamerizedBlockElementsNotRouted" : "msgBlockElementsNotRouted";
                warning.Params = new object[] { fieldName, sb.ToString(), routeMethod };
                warning.Message = "Array elements of block have not been routed";
            }
            else
            {
                warning.TextKey = fkInfo.HasImportOrTransitParameters ? "msgParameterizedBlockNotRouted" : "msgBlockNotRouted";
                warning.Params = new object[] { fieldName, routeMethod };
                warning.Message = "Block has not been routed";
            }
            return warning;
        }

        /// <summary>
        /// Goes through all statements and finds the fields that haven't been marked as already being routed or kept.
        /// Then on those fields, generates a routestatements anc adds it to the generated statements.
        /// </summary>
        internal void Generate()
        {
            // The field list is filled from the definitions before any marking, so marks always
            // apply to a freshly loaded list.
            _fieldsToKeepList.Assign(_definitions);

            Generate(_statements); //calls the GenerateXXX routines.

            Dictionary<string, FieldToKeepInfo> unRoutableBlocks = _fieldsToKeepList.BlocksWithImportOrTransitParameters;

            // Statements are emitted only after the whole tree is walked, so every mark is taken
            // into account.
            AddGeneratedStatements(unRoutableBlocks);

            //No checks in the module (not in the progress route): then generate routing statements for the checks
            if (_statements == null)
            {
                int count = _definitions.Count;
                for (int i = 0; i < count; i++)
                {
                    IMetaDefinition definition = _definitions[i];
                    if (definition.DefinitionStructure == DefinitionStructure.Check)
                    {
                        ICheckDefinition checkDef = definition as ICheckDefinition;
                        GenerateCheckStatement(checkDef, 0, _generatedStatements, ExpressionUtil.CreateNameExpression(checkDef.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Wraps one FOR loop around the CHECK for each parameter, starting at parameterIndex, and
        /// indexes the check name with that loop's variable. With two index parameters 1..3 and
        /// 1..2, the result is two nested loops over fresh locals (gl0 and gl1 if no gl names exist
        /// yet) around a CHECK of the doubly indexed name.
        /// </summary>
        private void GenerateCheckStatement(ICheckDefinition checkDef, int parameterIndex, StatementCollection statements, ILocalNameExpression currentCheckName)
        {
            if (checkDef.Parameters.Count > parameterIndex)
            {
                IIndexType indexType = (checkDef.Parameters[parameterIndex] as IParameterDefinition).BlaiseType as IIndexType;
                // If a parameter is not of an index type, recursion stops here and no statement is
                // added for that check.
                if (indexType != null)
                {
                    // A new local is made at each level, so nested loops never share an index
                    // variable.
                    GenerateLoopVariable();
                    ForLoopStatement forLoopStat = statements.Add(StatementStructure.ForLoop) as ForLoopStatement;
                    forLoopStat.IsGenerated = true;

                    forLoopStat.IndexVariable.Name = _loopVarName;
                    forLoopStat.LowerBound = ExpressionUtil.CreateConstExpression(indexType.MinIndex);
                    // The upper bound is set only when the index type has a maximum.
                    if (indexType.MaxIndex.HasValue)
                    {
                        forLoopStat.UpperBound = ExpressionUtil.CreateConstExpression(indexType.MaxIndex.Value);
                    }
                    ILocalNameExpression nameExpr = ExpressionUtil.CreateCollectionMember(currentCheckName, ExpressionUtil.CreateNameExpression(_loopVarName)) as ILocalNameExpression;
                    GenerateCheckStatement(checkDef, parameterIndex + 1, forLoopStat.Body as StatementCollection, nameExpr);

                    forLoopStat.Validate();
                    return;
                }
            }
            else
            {
                // Once every parameter has its loop, the CHECK statement goes into the innermost
                // loop body, or into the generated list when the check has no parameters.
                CheckStatement checkStat = statements.Add(StatementStructure.Check) as CheckStatement;
                checkStat.IsGenerated = true;
                checkStat.Check = currentCheckName;
                (checkStat.Check as Expression).Validate();
            }
        }

        #region Public properties

        /// <summary>
        /// Returns null until Generate has run.
        /// </summary>
        public IEnumerable<IStatement> GeneratedStatements { get { return _generatedStatements; } }

        #endregion Public properties
    }
}
