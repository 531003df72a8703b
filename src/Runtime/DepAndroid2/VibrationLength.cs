/// <summary>
/// Members take values 0 to 3 in declared order; inserting one renumbers later members.
/// </summary>
public enum VibrationLength
{
    /// <summary>
    ///     Ticking vibration.
    /// </summary>
    Tick,
    /// <summary>
    ///     Short vibration
    /// </summary>
    Short,
    /// <summary>
    ///     Normal vibration
    /// </summary>
    Normal,
    /// <summary>
    ///     Long vibration
    /// </summary>
    Long
}
