using System;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
    #region enum RouteMethodFilter
    /// <summary>
    /// Represents the possible route methods of a field.
    /// </summary>
    /// <remarks>
    /// Note that the values are reflected on the FieldRoutable2.RouteMethod property,
    /// using the EnabledRouteMethod-enum-values (1,2,4,8)!
    /// </remarks>
    [Flags]
   public enum RouteMethodFilter
   {
      /// <summary>
      /// Ask the field
      /// </summary>
      Ask = 1,

      /// <summary>
      /// Show the field
      /// </summary>
      Show = 2,

      /// <summary>
      /// Classify the field
      /// </summary>
      Classify = 8,

      /// <summary>
      /// Perform a Lookup on the field
      /// </summary>
      Lookup = 16
   }
    #endregion
}
