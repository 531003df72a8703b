/*
 * Types a function can have, numbered consecutively from Bool at 0 to Any at 19, so the values are
 * not bit flags.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum FunctionType
    {
        Bool = 0,
        Number = 1,
        Integer = 2,
        Date = 3,
        Time = 4,
        String = 5,
        Enumeration = 6,
        Classification = 7,
        Array = 8,
        Set = 9,
        Void = 10,
        DeltaDate = 11,
        DeltaTime = 12,
        Field = 13,
        External = 14,
        File = 15,
        Datamodel = 16,
        Language = 17,
        FormStatus = 18,
        Any = 19
    }
}
