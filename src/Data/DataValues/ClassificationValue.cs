/*
 * A string-backed data value for classification answers. It reports DataType.Classification, takes
 * untyped text unchanged, stores null or empty text as an Empty answer and compares values without
 * regard to case.
 */
namespace PritaNor.Blaise.Data.DataValues {

  using System.Runtime.Serialization;

  using PritaNor.Blaise.Meta.ValueTypes;


  [DataContract]
  public class ClassificationValue : DataValue<string>, IClassificationValue {

    #region Constructors (2)

    public ClassificationValue()
      : base() {

    }

    public ClassificationValue(string value)
      : base(value) {

    }

    #endregion Constructors

    #region Properties (2)

    public override DataType DataType {
      get { return DataType.Classification; }
    }

    public override string Value {
      get { return base.Value; }
      set {
        // Null and empty text are treated alike and stored as string.Empty.
        if (string.IsNullOrEmpty(value)) {
          base.Value = string.Empty;

          // base.Value has just set the status to Response, so this test always holds here and
          // empty text leaves the value with Empty status rather than as an answered blank.
          if (AnswerStatus == AnswerStatus.Response)
            SetAnswerStatus(AnswerStatus.Empty);
        }
        else
          base.Value = value;

      }
    }

    #endregion Properties


    #region Methods (5)

    #region Public Methods (3)

    public override void Assign(ICoreDataValue value) {
      if ((value != null) && (value.AnswerStatus == AnswerStatus.Response)) {
        // Only a Classification response is copied, and any other type of response throws. Null,
        // Empty and special-answer sources go to DataValue.Assign instead.
        if ((value as IDataValue).DataType == DataType)
          Value = ((value as IDataValue<string>).Value);
        else
          throw new System.ArgumentOutOfRangeException("value");
      }
      else
        base.Assign(value);
    }

    public override string ParseUntypedValue(string untypedValue) {
      return untypedValue;
    }
    
    #endregion Public Methods

    #region Protected Methods (2)

    protected override bool HasValue(string newValue) {
      // The comparison ignores case, so changing "a" to "A" raises no Value change notification.
      return System.StringComparer.OrdinalIgnoreCase.Equals(Value, newValue);
    }

    protected override string DefaultValue {
      get { return string.Empty; }
    }

    #endregion Protected Methods

    #endregion Methods

  }
}
