namespace PritaNor.Blaise.Meta.Runtime
{
    using System;
	
    /// <summary>
    /// Enumeration of Blaise Field Kinds
    /// </summary>
    [Flags]
    public enum FieldKind
    {
        /// <summary>
        /// Field is a data field
        /// </summary>
        DataField = 1,
		
        /// <summary>
        /// A flags value, so a field kind can combine DataField and AuxField.
        /// </summary>
        AuxField = 2
    }
}
