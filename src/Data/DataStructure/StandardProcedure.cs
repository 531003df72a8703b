/*
 * Built-in procedures are defined here, each tied to one procedure identifier and grouped by what
 * Evaluate acts on: only the check settings, an array field, or an external. The collection builds
 * one instance of each and stores them in a table keyed by that identifier. A caller looks a
 * procedure up by identifier and must cast the result to its family before calling Evaluate,
 * because the shared base declares no Evaluate and each family's signature differs.
 */
using System;
using System.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
	using Meta = PritaNor.Blaise.Meta.Runtime;

	using Base = PritaNor.Blaise.Data.DataStructure;
	using Query = PritaNor.Blaise.Data.DataStructure;

	/// <summary>
	/// Carries only the identifier; the Evaluate signatures live in the three abstract families
	/// below.
	/// </summary>
	abstract class StandardProcedure : IProcedure
	{
		/// <summary>
		/// The identifier is the key the collection stores the instance under, so each concrete
		/// class must return a distinct value.
		/// </summary>
		abstract public Meta.Procedures.ProcedureIdentifier ID { get; }
	}
    

	// =========================================================================

	class SignalProcedure : ValueProcedure
	{
		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.Signal; }
		}

		/// <summary>
		/// Sets the active check kind to Signal; the arguments are not used.
		/// </summary>
		public override void Evaluate( CheckSettings checksettings, Query.IExpressionValueCollection arguments )
		{
			checksettings.ActiveCheckKind = Data.Shared.CheckKind.Signal;
		}
	}
    

	// =========================================================================


	abstract class ArrayProcedure : StandardProcedure
	{
		/// <summary>
		/// The array to act on is passed apart from the argument values, which here hold only
		/// indexes.
		/// </summary>
		abstract public void Evaluate( CheckSettings checksettings, ArrayField array, Query.IExpressionValueCollection arguments );
    }
    

	// =========================================================================

	class DeleteProcedure : ArrayProcedure
	{
		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.Delete; }
		}

		public override void Evaluate( CheckSettings checksettings, ArrayField array, Query.IExpressionValueCollection arguments )
		{
			// The first argument is converted to an integer index for the array operation; insert
			// and exchange use the same conversion.
			array.Delete( Base.Convert.ToInt( arguments[0] ) );
		}
    }
    

	// =========================================================================


	class InsertProcedure : ArrayProcedure
	{
		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.Insert; }
		}

		public override void Evaluate( CheckSettings checksettings, ArrayField array, Query.IExpressionValueCollection arguments )
		{
			// Reads only the first argument, converted the same way as in DeleteProcedure.
			array.Insert( Base.Convert.ToInt( arguments[0] ) );
		}
    }
    

	// =========================================================================


	class ExchangeProcedure : ArrayProcedure
	{
		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.Exchange; }
		}

		public override void Evaluate( CheckSettings checksettings, ArrayField array, Query.IExpressionValueCollection arguments )
		{
			// Two indexes are read, from the first and second argument, each converted with ToInt;
			// no further arguments are read.
			array.Exchange( Base.Convert.ToInt( arguments[ 0 ] ), Base.Convert.ToInt( arguments[1] ) );
		}
    }
	// =========================================================================


	abstract class ExternalProcedure : StandardProcedure
	{
		/// <summary>
		/// The External to act on is passed apart from the argument values.
		/// </summary>
		abstract public void Evaluate( CheckSettings checksettings, External external, Query.IExpressionValueCollection arguments );
    }
    

	// =========================================================================

	class OpenProcedure : ExternalProcedure
	{
		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.Open; }
		}

		public override void Evaluate( CheckSettings checksettings, External external, Query.IExpressionValueCollection arguments )
		{
			// The first argument is taken as the text passed to Open.
			external.Open( Base.Convert.ToString( arguments[0] ) );
		}
    }
    

	// =========================================================================


	class ReadProcedure : ExternalProcedure
	{
		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.Read; }
		}

		public override void Evaluate( CheckSettings checksettings, External external, Query.IExpressionValueCollection arguments )
		{
			// No argument is read; Read is called on the external with no parameters.
			external.Read();
		}
    }
	// =========================================================================

	class SetRandomSeedProcedure : ValueProcedure
	{

		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.SetRandomSeed; }
		}
		public override void Evaluate(CheckSettings checksettings, Query.IExpressionValueCollection arguments)
		{
			// The first argument, converted to an int, is only stored on the check settings; no
			// generator is seeded here.
			checksettings.RandomSeed = Base.Convert.ToInt(arguments[0]);
		}
	}

	// =========================================================================

	abstract class ValueProcedure : StandardProcedure
	{
		/// <summary>
		/// These procedures get no field or external, so they can only change the check settings
		/// from the argument values.
		/// </summary>
		abstract public void Evaluate( CheckSettings checksettings, Query.IExpressionValueCollection arguments );
    }
    

	// =========================================================================

	class CheckProcedure : ValueProcedure
	{
		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.Check; }
		}

		public override void Evaluate( CheckSettings checksettings, Query.IExpressionValueCollection arguments )
		{
			// Sets the same property as SignalProcedure, with the other value, so whichever of the
			// two runs last decides the active check kind; the arguments are ignored.
			checksettings.ActiveCheckKind = Data.Shared.CheckKind.Check;
		}
    }
    

	// =========================================================================

	
	class SetLanguageProcedure : ValueProcedure
	{
		public override Meta.Procedures.ProcedureIdentifier ID
		{
			get { return Meta.Procedures.ProcedureIdentifier.SetLanguage; }
		}

		public override void Evaluate( CheckSettings checksettings, Query.IExpressionValueCollection arguments )
		{
			// The argument must be an enumeration value; any other type makes the cast yield null
			// and the access throws.
			checksettings.ActiveLanguageValue = (arguments[0] as Query.EnumerationExpressionValue).Value;
		}
	}
	// =========================================================================

	class StandardProcedureCollection
	{

		/// <summary>
		/// Keyed by procedure identifier; each identifier may appear once, since Hashtable.Add
		/// throws on a duplicate.
		/// </summary>
		private Hashtable _procedures;

        
		internal void Add( StandardProcedure procedure )
		{
			_procedures.Add( procedure.ID, procedure );
		}

		public StandardProcedureCollection()
		{
			// Every built-in must be registered here; a procedure class left out of this list
			// makes GetItem return null for its identifier.
			_procedures = new Hashtable();

			Add( new SignalProcedure() );
			Add( new CheckProcedure() );
			Add( new SetLanguageProcedure() );
			Add( new ReadProcedure() );
			Add( new OpenProcedure() );
			Add( new DeleteProcedure() );
			Add( new InsertProcedure() );
			Add( new ExchangeProcedure() );
            Add(new SetRandomSeedProcedure());
		}


		internal StandardProcedure GetItem( Meta.Procedures.ProcedureIdentifier id )
		{
			// Returns null for an identifier that has no registered procedure.
			return _procedures[id] as StandardProcedure;
		}
	}
    
    
}
