/*
 * Builds the table of built-in value functions that expression evaluation draws on. The
 * constructor creates one instance of each function class and adds it to the inherited collection.
 * The typed indexer reads an entry back by its function identifier. Operators with several operand
 * types, such as plus for integers, reals, strings, dates and times, are registered as separate
 * classes, so each typed variant is its own entry. The base collection holds all the state, and a
 * function runs only when a caller fetches it and calls Evaluate.
 */
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
  public class ValueFunctionCollection : ComputableFunctionCollection
  {
    /// <summary>
    /// A new function class is only registered here if it gets its own Add call. Variants that
    /// share an operator name, such as MinusDateFunction and MinusDateIntFunction, must each be
    /// added.
    /// </summary>
    public ValueFunctionCollection()
    {
      Add(new EqualValueFunction());
      Add(new NotEqualValueFunction());

      Add(new PlusIntFunction());
      Add(new PlusRealFunction());
      Add(new PlusStringFunction());            
      
      Add(new MinusIntFunction());
      Add(new MinusRealFunction());      
      
      Add(new MultIntFunction());
      Add(new MultRealFunction());

      Add(new RoundFunction());
      Add(new NotFunction());

      Add(new AndFunction());
      Add(new OrFunction());
      Add(new DivisionReal());

      Add(new LessFunction());
      Add(new LessEqualFunction());
      Add(new GreaterFunction());
      Add(new GreaterEqualFunction());

      Add(new YearFunction());
      Add(new MonthFunction());
      Add(new DayFunction());
      Add(new SysDateFunction());

      Add(new ToDateFunction());
      Add(new LenFunction());
      Add(new CardinalFunction());
      Add(new InSetFunction());

      Add(new HourFunction());
      Add(new MinuteFunction());
      Add(new SecondFunction());      
      
      Add(new SysTimeFunction());
      Add(new ToTimeFunction());
      
      Add(new OrdEnumFunction());
      Add(new OrdStringFunction());
      Add(new ClassToStrFunction());
      Add(new ReserveCheckFunction());
             
      Add(new ErrorFunction()); 
      Add(new AbsTimeFunction());
      Add(new AgeFunction());
      Add(new DateToStrFunction());
      Add(new DepthFunction());
      Add(new ExpFunction());
      Add(new FracFunction());
      Add(new IntFunction());
      Add(new JulianFunction());
      Add(new LnFunction());
      Add(new LowerCaseFunction());
      Add(new ModFunction());
      Add(new Modulo11Function());
      Add(new Modulo11SFunction());
      Add(new PositionFunction());
      Add(new SqrtFunction());
      Add(new StrFunction());
      Add(new StrToDateFunction());
      Add(new StrToTimeFunction());
      Add(new SubStringFunction());
      Add(new TimeToStrFunction());
      Add(new TruncFunction());
      Add(new UpperCaseFunction());
      Add(new ValFunction());
      Add(new WeekDayFunction());
      Add(new WeekFunction());
      
      Add(new SqrIntFunction());
      Add(new SqrRealFunction());
      
      Add(new MaxIntFunction());
      Add(new MinIntFunction());
      Add(new MaxRealFunction());
      Add(new MinRealFunction());
      
      Add(new AbsRealFunction());
      Add(new AbsIntFunction());
      Add(new CharFunction());
      
      Add(new PowerIntFunction());
      Add(new PowerRealFunction());

      // The date and time arithmetic below uses one class per operand mix. For example, a date
      // minus an integer and a date minus a delta date are separate entries.
      Add(new DeltaDateFunction());
      Add(new DeltaTimeFunction());

      Add(new MinusDateFunction());
      Add(new PlusTimeFunction());
      Add(new MinusTimeFunction());

      Add(new PlusDeltaDateFunction());
      Add(new PlusDateIntFunction());
      
      Add(new PlusDeltaTimeFunction());
      Add(new PlusTimeIntFunction());
      
      Add(new MinusDeltaDateFunction());
      Add(new MinusDeltaTimeFunction());
      
      Add(new MinusDateIntFunction());
      Add(new MinusTimeIntFunction());

      Add(new DivFunction());

      Add(new ToExpressionFunction());
      Add(new NegateIntFunction());
      Add(new NegateRealFunction());
      Add(new UnaryPlusIntFunction());
      Add(new UnaryPlusRealFunction());

      Add(new PlusSetValueFunction());
      Add(new MinusSetValueFunction());
      Add(new EndsWithFunction());
      Add(new StartsWithFunction());
      Add(new TrimFunction());
      Add(new FillFunction());
      Add(new ReplaceFunction());   

      Add(new ToStringFunction());
      Add(new RegexStringFunction());
      Add(new RegexPositionFunction());
      Add(new RegexReplaceFunction()); 
    }

    /// <summary>
    /// This hides the base indexer with a typed one. The item from GetItem is cast with as, so a
    /// null item or an entry that is not a ValueFunction comes back as null instead of throwing.
    /// Code that holds the collection through its base type calls the base indexer, not this one.
    /// </summary>
    new public ValueFunction this[FunctionIdentifier id]
    {
      get
      {
        return GetItem(id) as ValueFunction;
      }
    }
  }
}
