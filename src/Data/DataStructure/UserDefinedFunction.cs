/*
 * Procedure variant that returns a value. The constructor requires the definition to declare a
 * function result and keeps the first one. Eval runs the body either as an alien call or through
 * normal rule evaluation, then reads the answer from the data block's FunctionResult object.
 */
using System;
using System.Linq;

using PritaNor.Blaise.Data.DataValues;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Procedures;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class UserDefinedFunction : UserDefinedProcedure, IUserDefinedFunction
  {
    private IFunctionResultDefinition _functionResult;

    public UserDefinedFunction(IProcedureDefinition definition, IMainDataOwner mainDataOwner) : base(definition, mainDataOwner) 
    {
      if (!definition.Objects.Contains(ObjectStructure.FunctionResult))
      {
        throw new ArgumentException("Function does not have a functionresult");
      }
      _functionResult = definition.Objects.GetCollection(ObjectStructure.FunctionResult).First() as IFunctionResultDefinition;
    }

    public IDataValue Eval(CheckSettings checksettings, IExpressionCollection arguments, Meta.Runtime.Expressions.IExpressionCollection definedArguments)
    {
      // Checked before running, so a block without a result object throws before any evaluation;
      // the value returned is read from this same object once the call completes.
      FunctionResult functionResult = this.DataBlock.FunctionResult;
      if (functionResult == null)
      {
        throw new ArgumentException("DataBlock does not contain expected FunctionResult object");
      }
      if (ProcedureDefinition.Alien != null)
      {
        this.DataBlock.CallWcfAlienProcedure(ProcedureDefinition, definedArguments, checksettings, arguments, this.DataBlock.FunctionResult, false);
      }
      else
      {
        Evaluate(checksettings, arguments);
      }
      return functionResult.Value;
    }
  }
}
