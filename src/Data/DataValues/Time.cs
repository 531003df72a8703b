namespace PritaNor.Blaise.Data.DataValues {
  using System;

  /// <summary>
  /// The time counterpart of Date: the SysTime variable of layout expressions and the result of the
  /// Time(hour, minute, second) function.
  /// </summary>
  public class Time {
    #region Constructors (2)

    /// <summary>
    /// Without an argument, the object holds the current local time.
    /// </summary>
    public Time()
      : this(DateTime.Now) {
    }

    public Time(DateTime dt) {
      _dt = dt;
    }

    #endregion Constructors

    #region Fields (1)

    private DateTime _dt;

    #endregion Fields

    #region Properties (3)

    public int Hour {
      get { return _dt.Hour; }
    }

    public int Minute {
      get { return _dt.Minute; }
    }

    public int Second {
      get { return _dt.Second; }
    }

    #endregion Properties

    #region Methods (1)

    public override string ToString() {
      // The form UntypedValueToTime reads back, as in 9:05:00.
      return _dt.ToString(Convert.DefaultTimeFormat);
    }

    #endregion Methods
  }
}
