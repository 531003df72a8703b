/*
 * Builds a case-insensitive table that maps each built-in name of the expression language
 * (keywords, operators, functions and methods) to an IFunctionInformation holding its kind, its
 * precedence rank and one or more signatures of return and argument types. Signature and
 * information objects used by several names are created once as static readonly fields. The
 * constructor then fills a fresh Hashtable by calling Init, which registers every name through
 * Add. Callers read entries through the string indexer, which yields null for a name that was
 * never registered. Several names point at one shared information object, so those names always
 * report identical signatures, kind and precedence.
 */
using System;
using System.Collections;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Denotes the function information collection.
    /// </summary>
    internal class FunctionInformationCollection
    {
        /// <summary>
        /// Keyed by name with the ordinal, case-insensitive comparer set in the constructor, so
        /// "NOT", "not" and "Not" all find the same entry; values are the IFunctionInformation
        /// objects passed to Add.
        /// </summary>
        private Hashtable _list;

        /// <summary>
        /// Precedence ranks passed to FunctionInformation rise from 1 for ** to 6 for OR. Entries
        /// registered without a rank get 0 from the shorter FunctionInformation constructors. Names
        /// sharing a constant share a rank, so *, /, DIV and MOD all sit at 2.
        /// </summary>
        private const int powerOperatorPrecedence = 1;
        private const int multiplicationOperatorPrecedence = 2;
        private const int additionOperatorPrecedence = 3;
        /// <summary>
        /// Used by =, &lt;&gt;, &lt;, &lt;=, &gt;, &gt;= and IN through equalInfo, compareInfo and
        /// inInfo.
        /// </summary>
        private const int boolRelPrecedence = 4;
        private const int andOperatorRelPrecedence = 5;
        private const int orOperatorRelPrecedence = 6;

        #region Indexers
        /// <summary>
        /// Gets <see cref="FunctionInformation"/> for the specified name.
        /// </summary>
        /// <value>The function information.</value>
        public IFunctionInformation this[string name]
        {
            // Hashtable returns null for a key it does not hold, and the as cast would also give
            // null for a value of another type. An unknown name therefore yields null rather than
            // throwing, and callers must check for it. Because matching is case-insensitive,
            // this["sqrt"] returns the SQRT entry.
            get { return  _list[name] as IFunctionInformation; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInformationCollection"/> class.
        /// </summary>
        internal FunctionInformationCollection()
        {
            // The comparer has to be supplied at construction because it governs both hashing and
            // key equality. With the default comparer, "not" and "NOT" would be separate keys.
            _list = new Hashtable(StringComparer.OrdinalIgnoreCase);
            // Init must run after _list is assigned, since Add writes straight into it.
            Init();
        }
        #endregion

        /// <summary>
        /// Hashtable.Add throws ArgumentException when the key is already present. Under the
        /// case-insensitive comparer this includes a name that differs only in letter case, so
        /// registering any name twice makes the constructor fail.
        /// </summary>
        private void Add(string name, IFunctionInformation info)
        {
            _list.Add(name, info);
        }

        /// <summary>
        /// Static field initializers run in declaration order, so these signatures must stay above
        /// the information fields that read them. If one were moved below, a reference such as
        /// unaryNumberSig would still be null when read. The single-signature FunctionInformation
        /// constructor accepts an array holding null, so the failure would only surface later, when
        /// HasFixedArity or HasFixedReturnType dereferences the first signature.
        /// </summary>
        static internal readonly IFunctionSignature unaryIntegerSig = new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Integer });
        static internal readonly IFunctionSignature unaryNumberSig = new FunctionSignature(FunctionType.Number, new FunctionType[] { FunctionType.Number });
        static internal readonly IFunctionSignature binaryIntegerSig = new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Integer, FunctionType.Integer });
        static internal readonly IFunctionSignature binaryNumberSig = new FunctionSignature(FunctionType.Number, new FunctionType[] { FunctionType.Number, FunctionType.Number });
        static internal readonly IFunctionSignature binaryStringSig = new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String });
        /// <summary>
        /// A zero-length argument array gives arity 0, so HasFixedArity reports true with arity 0
        /// for SYSDATE and SYSTIME, which use only these signatures.
        /// </summary>
        static internal readonly IFunctionSignature dateconstSig = new FunctionSignature(FunctionType.Date, new FunctionType[] { });
        static internal readonly IFunctionSignature timeconstSig = new FunctionSignature(FunctionType.Time, new FunctionType[] { });
        static internal readonly IFunctionSignature number2IntegerSig = new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Number });
        /// <summary>
        /// Takes two Number arguments and produces an Integer; DIV uses it through
        /// binaryNumber2IntegerInfo.
        /// </summary>
        static internal readonly IFunctionSignature binaryNumber2IntegerSig = new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Number, FunctionType.Number });
        static internal readonly IFunctionSignature string2IntegerSig = new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.String });
        static internal readonly IFunctionSignature date2IntegerSig = new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Date });
        static internal readonly IFunctionSignature time2IntegerSig = new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Time });
        static internal readonly IFunctionSignature Integer2BoolSig = new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Integer });
        /// <summary>
        /// A Date paired with either a DeltaDate or a plain Integer returns a Date. Both forms
        /// appear in + and -, and the Time pair below follows the same pattern.
        /// </summary>
        static internal readonly IFunctionSignature dateAndDeltaSig = new FunctionSignature(FunctionType.Date, new FunctionType[] { FunctionType.Date, FunctionType.DeltaDate });
        static internal readonly IFunctionSignature dateAndIntegerSig = new FunctionSignature(FunctionType.Date, new FunctionType[] { FunctionType.Date, FunctionType.Integer });
        static internal readonly IFunctionSignature timeAndDeltaSig = new FunctionSignature(FunctionType.Time, new FunctionType[] { FunctionType.Time, FunctionType.DeltaTime });
        static internal readonly IFunctionSignature timeAndIntegerSig = new FunctionSignature(FunctionType.Time, new FunctionType[] { FunctionType.Time, FunctionType.Integer });
        static internal readonly IFunctionSignature binaryTimeSig = new FunctionSignature(FunctionType.Time, new FunctionType[] { FunctionType.Time, FunctionType.Time });
        /// <summary>
        /// Only the length of this array matters here. new FunctionType[2] holds two elements set
        /// to FunctionType's default value, which gives AND and OR an arity of 2; unaryBoolInfo
        /// does the same with a single element for NOT.
        /// </summary>
        static internal readonly IFunctionSignature binaryBoolSig = new FunctionSignature(FunctionType.Bool, new FunctionType[2]);
        /// <summary>
        /// A Set combined with an Enumeration returns a Set; it is the last overload of both + and
        /// -.
        /// </summary>
        static internal readonly IFunctionSignature modifySetSig = new FunctionSignature(FunctionType.Set, new FunctionType[] { FunctionType.Set, FunctionType.Enumeration });
        /// <summary>
        /// Kept as a named signature so that compareInfo and compareStringInfo share the same
        /// object for String, String to Bool.
        /// </summary>
        static internal readonly IFunctionSignature compareStringSig = new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.String, FunctionType.String });

        /// <summary>
        /// These information objects are shared by several names in Init. When built with the
        /// shorter constructors they default to FunctionKind.Function and precedence 0 unless a
        /// kind and rank are passed.
        /// </summary>
        static internal readonly IFunctionInformation boolconstInfo = new FunctionInformation(new FunctionSignature(FunctionType.Bool, new FunctionType[] { }));
        static internal readonly IFunctionInformation stringconstInfo = new FunctionInformation(new FunctionSignature(FunctionType.String, new FunctionType[] { }));
        static internal readonly IFunctionInformation unaryBoolInfo = new FunctionInformation(new FunctionSignature(FunctionType.Bool, new FunctionType[1]));
        static internal readonly IFunctionInformation unaryNumberInfo = new FunctionInformation(unaryNumberSig);
        static internal readonly IFunctionInformation unaryStringInfo = new FunctionInformation(new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String }));
        /// <summary>
        /// Two overloads with the same arity but different return types. For ABS and SQR,
        /// HasFixedArity returns true with arity 1. HasFixedReturnType returns false, yet leaves
        /// Integer, the first signature's return type, in its out parameter.
        /// </summary>
        static internal readonly IFunctionInformation unaryIntegerPreservingNumberInfo = new FunctionInformation(new IFunctionSignature[] { unaryIntegerSig, unaryNumberSig });
        /// <summary>
        /// Same shape as the unary case with arity 2: MAX and MIN report a fixed arity of 2 but no
        /// fixed return type, because Integer and Number differ.
        /// </summary>
        static internal readonly IFunctionInformation binaryIntegerPreservingNumberFunctionInfo = new FunctionInformation(new IFunctionSignature[] { binaryIntegerSig, binaryNumberSig });
        static internal readonly IFunctionInformation number2IntegerInfo = new FunctionInformation(number2IntegerSig);
        /// <summary>
        /// Unlike the other information fields here, this one is an Operator at the multiplication
        /// rank, which is how DIV gets its kind and precedence.
        /// </summary>
        static internal readonly IFunctionInformation binaryNumber2IntegerInfo = new FunctionInformation(binaryNumber2IntegerSig,
                                                                                        FunctionKind.Operator, multiplicationOperatorPrecedence);
        static internal readonly IFunctionInformation string2IntegerInfo = new FunctionInformation(string2IntegerSig);
        /// <summary>
        /// Function | Method joins the two FunctionKind values with bitwise or. DAY, MONTH, YEAR
        /// and the other names sharing date2IntegerInfo therefore carry both kinds in one value.
        /// </summary>
        static internal readonly IFunctionInformation date2IntegerInfo = new FunctionInformation(date2IntegerSig, FunctionKind.Function | FunctionKind.Method);
        static internal readonly IFunctionInformation time2IntegerInfo = new FunctionInformation(time2IntegerSig, FunctionKind.Function | FunctionKind.Method);
        static internal readonly IFunctionInformation Integer2BoolInfo = new FunctionInformation(Integer2BoolSig);
        /// <summary>
        /// A single overload taking Any on both sides, so = and &lt;&gt; report a fixed arity of 2
        /// and a fixed return type of Bool.
        /// </summary>
        static internal readonly IFunctionInformation equalInfo = new FunctionInformation(new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Any, FunctionType.Any }),
                                                                                        FunctionKind.Operator, boolRelPrecedence);

        /// <summary>
        /// Nine overloads, each with two arguments and a Bool result, so HasFixedReturnType gives
        /// true with Bool and HasFixedArity gives true with 2. Each signature is an ordered list,
        /// so comparing an Enumeration with an Integer is listed in both argument orders. Shared by
        /// &lt;, &lt;=, &gt; and &gt;=.
        /// </summary>
        static internal readonly IFunctionInformation compareInfo = new FunctionInformation(new IFunctionSignature[] {
                                                                           new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Date, FunctionType.Date }),
                                                                           new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Number, FunctionType.Number }),
                                                                           compareStringSig,
                                                                           new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Time, FunctionType.Time }),
                                                                           new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Classification, FunctionType.Classification }),
                                                                           new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Enumeration, FunctionType.Enumeration }),
                                                                           new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Set, FunctionType.Set }),
                                                                           new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Enumeration, FunctionType.Integer }),
                                                                           new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Integer, FunctionType.Enumeration })
                                                                        }, FunctionKind.Operator, boolRelPrecedence);
        /// <summary>
        /// The left operand may be an Enumeration or a Number, and in both overloads the right
        /// operand is a Set. It is an Operator at the relational rank, like = and &lt;.
        /// </summary>
        static internal readonly IFunctionInformation inInfo = new FunctionInformation(new IFunctionSignature[] {
                                                                        new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Enumeration, FunctionType.Set}),
                                                                        new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.Number, FunctionType.Set})
                                                                        }, FunctionKind.Operator, boolRelPrecedence);
        /// <summary>
        /// Set to Integer, both Function and Method; used by CARDINAL.
        /// </summary>
        static internal readonly IFunctionInformation cardinalInfo = new FunctionInformation(new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Set }), FunctionKind.Function|FunctionKind.Method);
        static internal readonly IFunctionInformation classtostrInfo = new FunctionInformation(new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Classification }));
        static internal readonly IFunctionInformation dateconstInfo = new FunctionInformation(dateconstSig);
        static internal readonly IFunctionInformation timeconstInfo = new FunctionInformation(timeconstSig);
        static internal readonly IFunctionInformation voidconstInfo = new FunctionInformation(new FunctionSignature(FunctionType.Void, new FunctionType[] { }));
        /// <summary>
        /// Array and Integer to Void, registered as Method only; DELETE and INSERT share it.
        /// </summary>
        static internal readonly IFunctionInformation modifyArrayInfo = new FunctionInformation(new FunctionSignature(FunctionType.Void, new FunctionType[] { FunctionType.Array, FunctionType.Integer }), FunctionKind.Method);
        static internal readonly IFunctionInformation compareStringInfo = new FunctionInformation(compareStringSig);

        /// <summary>
        /// populates the function information table
        /// </summary>
        private void Init()
		{
            // keyword "not"
            Add("NOT", unaryBoolInfo);

		    // operators
            Add("AND",  new FunctionInformation(binaryBoolSig,
                                                FunctionKind.Operator, andOperatorRelPrecedence));
            // AND and OR each get their own FunctionInformation but share binaryBoolSig. They
            // differ only in rank: AND is 5 and OR is 6.
            Add("OR",   new FunctionInformation(binaryBoolSig,
                                                FunctionKind.Operator, orOperatorRelPrecedence));
		    // = and <> map to the same equalInfo instance, so they cannot differ in signature,
		    // kind or precedence. A separate rule for either one needs its own object.
		    Add("=",    equalInfo);
		    Add("<>",   equalInfo);
		    // The four ordering comparisons share compareInfo in the same way, so adding an
		    // overload there affects all four names.
		    Add("<",    compareInfo);
            Add("<=",   compareInfo);
            Add(">",    compareInfo);
            Add(">=",   compareInfo);

		    // functions
		    Add("CHECK",voidconstInfo);
		    // Zero-argument entries: CHECK and SIGNAL return Void, while RESERVECHECK and ERROR
		    // return Bool.
		    Add("SIGNAL",voidconstInfo);
		    Add("RESERVECHECK",boolconstInfo);
		    Add("ERROR",boolconstInfo);
            // IN is registered as an Operator at the relational rank through inInfo, even though
            // it sits among function entries.
            Add("IN",   inInfo);

		    // functions applying to types
		    Add("CARDINAL", cardinalInfo);
		    // DEPTH takes a Classification and is Method only, whereas CARDINAL above is both
		    // Function and Method.
		    Add("DEPTH",new FunctionInformation(new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Classification }), FunctionKind.Method));

		    // arithmetic
		    Add("+", new FunctionInformation(new IFunctionSignature[] { unaryIntegerSig, 
		                                                                unaryNumberSig,
                                                                        binaryIntegerSig,
		                                                                binaryNumberSig,
                                                                        binaryStringSig,
		                                                                dateAndDeltaSig,
		                                                                dateAndIntegerSig,
		                                                                timeAndDeltaSig,
		                                                                timeAndIntegerSig,
		                                                                binaryTimeSig,
		                                                                modifySetSig }, FunctionKind.Operator, additionOperatorPrecedence));
		    // Mirrors + but drops binaryStringSig and adds Date minus Date returning Integer.
		    // Tracing HasFixedArity: signatures 0 and 1 each have one argument and signature 2 has
		    // two, so the loop stops there and reports false with arity -1. HasFixedReturnType
		    // stops at signature 1, whose Number differs from Integer.
		    Add("-", new FunctionInformation(new IFunctionSignature[] { unaryIntegerSig, 
		                                                                unaryNumberSig,
                                                                        binaryIntegerSig,
		                                                                binaryNumberSig,
		                                                                dateAndDeltaSig,
		                                                                dateAndIntegerSig,
		                                                                timeAndDeltaSig,
		                                                                timeAndIntegerSig,
		                                                                binaryTimeSig,
                                                                        new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Date, FunctionType.Date }),
		                                                                modifySetSig }, FunctionKind.Operator, additionOperatorPrecedence));
		    // * and / both use the multiplication rank. / has only the Number form, while * also
		    // keeps an Integer form that returns Integer.
		    Add("*", new FunctionInformation(new IFunctionSignature[] { binaryIntegerSig, binaryNumberSig }, FunctionKind.Operator, multiplicationOperatorPrecedence));
		    Add("/",    new FunctionInformation(binaryNumberSig, FunctionKind.Operator, multiplicationOperatorPrecedence));
		    // ** and POW take the same two overloads. ** is an Operator with rank 1, while POW is
		    // a plain Function with rank 0.
		    Add("**", new FunctionInformation(new IFunctionSignature[] { binaryIntegerSig, binaryNumberSig }, FunctionKind.Operator, powerOperatorPrecedence));
		    Add("POW", new FunctionInformation(new IFunctionSignature[] { binaryIntegerSig, binaryNumberSig }));
		    Add("ABS",          unaryIntegerPreservingNumberInfo);
		    // DIV takes Numbers yet returns Integer, and it is an Operator at rank 2 through
		    // binaryNumber2IntegerInfo.
		    Add("DIV",          binaryNumber2IntegerInfo);
		    Add("EXP",          unaryNumberInfo);
		    Add("FRAC",         unaryNumberInfo);
		    Add("INT",          number2IntegerInfo);
		    Add("LN",           unaryNumberInfo);
		    Add("MAX",          binaryIntegerPreservingNumberFunctionInfo);
		    Add("MIN",          binaryIntegerPreservingNumberFunctionInfo);
		    // MOD is a word operator at the multiplication rank; the case-insensitive table also
		    // finds it as "mod".
		    Add("MOD", new FunctionInformation(new IFunctionSignature[] { binaryIntegerSig, binaryNumberSig }, FunctionKind.Operator, multiplicationOperatorPrecedence));
		    // MODULO11 and MODULO11S share Integer2BoolInfo: one Integer in, Bool out.
		    Add("MODULO11",     Integer2BoolInfo);
		    Add("MODULO11S",    Integer2BoolInfo);
		    // RANDOM has two arities: one Integer argument returning Integer, or no arguments
		    // returning Number. HasFixedArity therefore gives false and -1.
		    Add("RANDOM",       new FunctionInformation(new IFunctionSignature[] { unaryIntegerSig, new FunctionSignature(FunctionType.Number, new FunctionType[] { }) }));
		    // ROUND, INT and TRUNC share number2IntegerInfo: one Number in, Integer out.
		    Add("ROUND",        number2IntegerInfo);
		    Add("SQR",          unaryIntegerPreservingNumberInfo);
		    Add("SQRT",         unaryNumberInfo);
		    Add("TRUNC",        number2IntegerInfo);

		    // functional string expressions
		    Add("CHAR",     new FunctionInformation(new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Integer })));
		    // LEN takes one String and returns Integer through string2IntegerInfo.
		    Add("LEN",      string2IntegerInfo);
		    Add("LOWERCASE",unaryStringInfo);
		    // ORD accepts either a String or an Enumeration, returns Integer in both cases, and is
		    // both Function and Method.
		    Add("ORD",      new FunctionInformation(new IFunctionSignature[] { string2IntegerSig, new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Enumeration }) }, FunctionKind.Function | FunctionKind.Method));
		    // POSITION takes two Strings plus an optional Integer, so its arity is 2 or 3 and
		    // HasFixedArity reports -1.
		    Add("POSITION", new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.String, FunctionType.String }),
                                                                               new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.Integer }) }));
            Add("UPPERCASE",unaryStringInfo);
		    // SUBSTRING has a single overload, so its arity is fixed at 3 and its return type at
		    // String.
		    Add("SUBSTRING",new FunctionInformation(new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.Integer, FunctionType.Integer })));
		    Add("VAL",      new FunctionInformation(new FunctionSignature(FunctionType.Number, new FunctionType[] { FunctionType.String })));

		    // functions relating to dates
            Add("AGE", new FunctionInformation(new IFunctionSignature[] { date2IntegerSig, new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.Date, FunctionType.Date }) }, FunctionKind.Function | FunctionKind.Method));
		    // DAY, JULIAN, MONTH, WEEK, WEEKDAY and YEAR all share date2IntegerInfo: one Date in,
		    // Integer out, Function and Method.
		    Add("DAY",          date2IntegerInfo);
            // One or two arguments; when present, the second is a String.
            Add("DATETOSTR", new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Date }), new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Date, FunctionType.String }) }));
		    Add("JULIAN",       date2IntegerInfo);
		    Add("MONTH",        date2IntegerInfo);
		    Add("SYSDATE",      dateconstInfo);
            // STRTODATE follows the same one-or-two String pattern, returning a Date.
            Add("STRTODATE", new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.Date, new FunctionType[] { FunctionType.String }), new FunctionSignature(FunctionType.Date, new FunctionType[] { FunctionType.String, FunctionType.String }) }));
		    // TODATE takes either three Integers or one Integer, so it has no fixed arity.
		    Add("TODATE", new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.Date, new FunctionType[] { FunctionType.Integer, FunctionType.Integer, FunctionType.Integer }), new FunctionSignature(FunctionType.Date, new FunctionType[] { FunctionType.Integer }) }));
		    Add("WEEK",         date2IntegerInfo);
		    Add("WEEKDAY",      date2IntegerInfo);
		    Add("YEAR",         date2IntegerInfo);

		    // functions relating to deltadates
		    Add("DELTADATE", new FunctionInformation(new FunctionSignature(FunctionType.DeltaDate, new FunctionType[] { FunctionType.Integer, FunctionType.Integer, FunctionType.Integer })));

		    // functions relating to times
		    Add("ABSTIME",      time2IntegerInfo);
		    // ABSTIME, HOUR, MINUTE and SECOND share time2IntegerInfo: one Time in, Integer out,
		    // Function and Method.
		    Add("HOUR",         time2IntegerInfo);
		    Add("MINUTE",       time2IntegerInfo);
		    Add("SECOND",       time2IntegerInfo);
		    Add("SYSTIME",      timeconstInfo);
            // STRTOTIME and TIMETOSTR mirror STRTODATE and DATETOSTR, with Time in place of Date.
            Add("STRTOTIME", new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.Time, new FunctionType[] { FunctionType.String }), new FunctionSignature(FunctionType.Time, new FunctionType[] { FunctionType.String, FunctionType.String }) }));
            Add("TIMETOSTR", new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Time }), new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Time, FunctionType.String }) }));
		    // TOTIME mirrors TODATE: three Integers or one, returning Time.
		    Add("TOTIME", new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.Time, new FunctionType[] { FunctionType.Integer, FunctionType.Integer, FunctionType.Integer }), new FunctionSignature(FunctionType.Time, new FunctionType[] { FunctionType.Integer }) }));

		    // functions relating to deltatimes
		    Add("DELTATIME", new FunctionInformation(new FunctionSignature(FunctionType.DeltaTime, new FunctionType[] { FunctionType.Integer, FunctionType.Integer, FunctionType.Integer })));

		    // functions relating to values of any type to string
		    Add("STR",        new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Number }), new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Number, FunctionType.Integer }), new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Number, FunctionType.Integer, FunctionType.Integer }) }));
		    // CLASSTOSTR has a single Classification-to-String overload, identical in types to the
		    // first TOSTRING overload but a separate object.
		    Add("CLASSTOSTR",   classtostrInfo);
		    // TOSTRING has six one-argument overloads, each returning String, so HasFixedArity
		    // reports true with 1 and HasFixedReturnType reports true with String.
		    Add("TOSTRING",   new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Classification }),
														new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Date }),
														new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Enumeration }),
														new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Number }),
														new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Set }),
														new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.Time })}));
		    // These four names share boolconstInfo: no arguments, Bool result.
		    Add("CADI", boolconstInfo);
		    Add("CAPI", boolconstInfo);
		    Add("CATI", boolconstInfo);
		    Add("CAWI", boolconstInfo);

		    // methods relating to external files
		    Add("OPEN",         new FunctionInformation(new FunctionSignature(FunctionType.Void, new FunctionType[] { FunctionType.External, FunctionType.String }), FunctionKind.Method));
		    // READ and RESULT take only the External argument; READ returns Void and RESULT
		    // returns Integer.
		    Add("READ",         new FunctionInformation(new FunctionSignature(FunctionType.Void, new FunctionType[] { FunctionType.External }), FunctionKind.Method));
		    // Like OPEN and READ, RESULT is registered as Method only.
		    Add("RESULT",       new FunctionInformation(new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.External }), FunctionKind.Method));
		    // SEARCH takes an External plus one or two arguments of Any type and returns Bool, so
		    // its arity is 2 or 3.
		    Add("SEARCH", new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.External, FunctionType.Any }), new FunctionSignature(FunctionType.Bool, new FunctionType[] { FunctionType.External, FunctionType.Any, FunctionType.Any }) }, FunctionKind.Method));

		    // methods relating to arrays
		    Add("DELETE",       modifyArrayInfo);
		    // EXCHANGE takes the Array and two Integers, one more argument than DELETE and INSERT.
		    Add("EXCHANGE",     new FunctionInformation(new FunctionSignature(FunctionType.Void, new FunctionType[] { FunctionType.Array, FunctionType.Integer, FunctionType.Integer }), FunctionKind.Method));
		    Add("INSERT",       modifyArrayInfo);

		    // methods relating to multi-language blocks
		    Add("SETLANGUAGE",      new FunctionInformation(new FunctionSignature(FunctionType.Void, new FunctionType[] { FunctionType.Language })));
		    // Takes no arguments and returns a Language, the type SETLANGUAGE takes.
		    Add("ACTIVELANGUAGE",   new FunctionInformation(new FunctionSignature(FunctionType.Language, new FunctionType[] { })));

		    // methods relating to expressions
		    Add("TOEXPRESSION", new FunctionInformation(
                                    new IFunctionSignature[] { 
                                        new FunctionSignature(FunctionType.Integer, new FunctionType[] {FunctionType.Integer}),
                                        new FunctionSignature(FunctionType.Classification, new FunctionType[] {FunctionType.Classification}),
                                        new FunctionSignature(FunctionType.Date, new FunctionType[] {FunctionType.Date}),
                                        new FunctionSignature(FunctionType.Enumeration, new FunctionType[] {FunctionType.Enumeration}),
                                        new FunctionSignature(FunctionType.Number, new FunctionType[] {FunctionType.Number}),
                                        new FunctionSignature(FunctionType.Set, new FunctionType[] {FunctionType.Set}),
                                        new FunctionSignature(FunctionType.String, new FunctionType[] {FunctionType.String}),
                                        new FunctionSignature(FunctionType.Time, new FunctionType[] {FunctionType.Time})}));

		    // methods relating to paradata
		    Add("FORMSTATUS", new FunctionInformation(new FunctionSignature(FunctionType.FormStatus, new FunctionType[] { })));

		    // methods relating to strings
		    Add("ENDSWITH",     compareStringInfo);
		    // ENDSWITH and STARTSWITH share compareStringInfo. Its only signature is the same
		    // compareStringSig used inside compareInfo, but here it is a Function with rank 0
		    // rather than an operator.
		    Add("STARTSWITH",   compareStringInfo);
		    // TORICHTEXT and TRIM reuse unaryStringInfo, String to String.
		    Add("TORICHTEXT",   unaryStringInfo);
		    Add("TRIM",         unaryStringInfo);

		    // methods relating to strings and rich texts
		    Add("FILL",         new FunctionInformation(new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.Integer })));
		    // REPLACE takes three Strings and an optional fourth Bool, so its arity is 3 or 4
		    // while its return type stays fixed at String.
		    Add("REPLACE",      new FunctionInformation(new IFunctionSignature[] { new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.String }),
                                                                                    new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.String, FunctionType.Bool }) }));

            // methods relating to random numbers
            Add("SETRANDOMSEED", new FunctionInformation(new FunctionSignature(FunctionType.Void, new FunctionType[] { FunctionType.Integer })));

		    // The explicit FunctionKind.Function equals the default of the shorter constructors,
		    // so these entries have the same kind as the other functions. REGEXSTRING accepts an
		    // optional Integer, an optional Bool, or both in that order, giving arity 2 to 4.
		    Add("REGEXSTRING", new FunctionInformation(new IFunctionSignature[]{ new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String}), 
															    new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.Integer}), 
															    new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.Bool}), 
															    new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.Integer, FunctionType.Bool})}, FunctionKind.Function));

											
		    // Same argument shapes as REGEXSTRING, but every overload returns Integer, so the
		    // return type is fixed while the arity is not.
		    Add("REGEXPOSITION", new FunctionInformation(new IFunctionSignature[]{ new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.String, FunctionType.String}), 
																new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.Integer}), 
																new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.Bool}), 
																new FunctionSignature(FunctionType.Integer, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.Integer, FunctionType.Bool})}, FunctionKind.Function));

		    // REGEXREPLACE takes three Strings plus an optional Bool. Any name added after this
		    // must not repeat an existing key in any letter case, or Add makes the constructor
		    // throw.
		    Add("REGEXREPLACE",  new FunctionInformation(new IFunctionSignature[]{ new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.String}), 
																new FunctionSignature(FunctionType.String, new FunctionType[] { FunctionType.String, FunctionType.String, FunctionType.String, FunctionType.Bool})}, FunctionKind.Function));
		}
    }
}
