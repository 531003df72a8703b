/*
 * Each statement kind has its own bit, from Route at 0x01 to RepeatUntil at 0x400, so kinds can be
 * combined in a mask; for example, Route | Check gives 0x03.
 */
namespace PritaNor.Blaise.Meta.Runtime.Statements
{
   #region enum StatementStructure
   /// <summary>
   /// Represents the structure of a statement
   /// </summary>
   public enum StatementStructure
   {
      Route       = 0x01,
      Check       = 0x02,
      Assignment  = 0x04,
      IfThenElse  = 0x08,
      ForLoop     = 0x10,
      Piping      = 0x20,
      ProcedureCall = 0x40,
      Lookup      = 0x80,
      CaseOf      = 0x100,
      While       = 0x200,
      RepeatUntil  = 0x400
   }
   #endregion
}
