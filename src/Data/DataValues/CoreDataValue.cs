/*
 * Base state for every data value: an answer status of Empty, Response or SpecialAnswer, the
 * special-answer text, and a Changed event. Status changes go through SetAnswerStatus, which calls
 * NotifyChanged only on a real change. The public AnswerStatus setter accepts only Empty, so
 * Response must come from subclasses and SpecialAnswer from the SpecialAnswer setter. The *Member
 * properties read and write the raw fields for data-contract serialization and raise no events.
 */
namespace PritaNor.Blaise.Data.DataValues
{
  using System;
  using System.Linq;
  using System.Runtime.Serialization;

  [KnownType(typeof(IntegerValue))]
  [KnownType(typeof(TimeValue))]
  [KnownType(typeof(SetValue))]
  [KnownType(typeof(RealValue))]
  [KnownType(typeof(EnumerationValue))]
  [KnownType(typeof(StringValue))]
  [KnownType(typeof(DateValue))]
  [KnownType(typeof(ClassificationValue))]
  [DataContract]
  public abstract class CoreDataValue : ICoreDataValue
  {

    private AnswerStatus _answerStatus;public const string AnswerStatusPropertyName = @"AnswerStatus";public const string SpecialAnswerPropertyName = @"SpecialAnswer";

    #region Events (1)

    public event EventHandler<System.ComponentModel.PropertyChangedEventArgs> Changed;
    
    #endregion Events

    #region Constants (2)

    /// <summary>
    /// Sets the field directly, without raising Changed, for serialization.
    /// </summary>
    [DataMember]
    public global::PritaNor.Blaise.Data.DataValues.AnswerStatus AnswerStatusMember {
      get{return _answerStatus;}set{_answerStatus = value;}
    }

    [DataMember]
    public string SpecialAnswerMember {
      get{return _specialAnswer;}set{_specialAnswer= value;}
    }
    #endregion Constants


    #region Constructors (2)

    /// <summary>
    /// Every value starts with Empty status.
    /// </summary>
    protected CoreDataValue() {
      this._answerStatus = AnswerStatus.Empty;
    }

    protected CoreDataValue(string special_Answer) {
      this._answerStatus = AnswerStatus.SpecialAnswer;
      this._specialAnswer = special_Answer;
    }

    #endregion Constructors

    #region Fields (1)

    private string _specialAnswer = string.Empty;

    #endregion Fields

    #region Properties (2)

    public virtual AnswerStatus AnswerStatus {
      get { return _answerStatus; }
      // Any other status is silently ignored, so only a reset to Empty works through this
      // property.
      set { if (value == AnswerStatus.Empty) { SetAnswerStatus(value); } }
    }

    public virtual string SpecialAnswer {
      // The text stays in the field but reads as empty unless the status is SpecialAnswer.
      get { return (this.AnswerStatus == AnswerStatus.SpecialAnswer) ? _specialAnswer : string.Empty; }
      set {
        if (!string.IsNullOrEmpty(value)) {
          // This is computed before storing the new text. Switching from another status raises
          // only the AnswerStatus change, and changing "DontKnow" to "dontknow" raises nothing.
          bool changed = (this.AnswerStatus == AnswerStatus.SpecialAnswer) && (!StringComparer.OrdinalIgnoreCase.Equals(value, this.SpecialAnswer));
          _specialAnswer = value;
          this.SetAnswerStatus(AnswerStatus.SpecialAnswer);
          if (changed)
            this.NotifyChanged(SpecialAnswerPropertyName);

        }
        else {
          // Empty text resets the status only when it was SpecialAnswer; a Response keeps its
          // status.
          _specialAnswer = string.Empty;
          if (this.AnswerStatus == AnswerStatus.SpecialAnswer)
            this.SetAnswerStatus(AnswerStatus.Empty);
        }
      }
    }

    #endregion Properties

    #region Methods (8)

    #region Public Methods (1)

    /// <summary>
    /// Values are equal here when their statuses match, and special answers also compare their text
    /// ignoring case. Subclasses add the value check for responses.
    /// </summary>
    public virtual bool Equals(ICoreDataValue value) {
      if (value != null) {
        var result = this.AnswerStatus == value.AnswerStatus;
        if (result && (this.AnswerStatus == AnswerStatus.SpecialAnswer))
          result = StringComparer.OrdinalIgnoreCase.Equals(this.SpecialAnswer, value.SpecialAnswer);
        return result;
      }
      else
        return false;
    }

    #endregion Public Methods

    #region Protected Methods (3)

    /// <summary>
    /// Sets the <see cref="AnswerStatus">answer status</see>.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <remarks>If <paramref name="value"/> is different from <see cref="AnswerStatus"/>,
    /// <see cref="Changed"/> is raised.
    /// </remarks>
    protected void SetAnswerStatus(AnswerStatus value) {
      var changed = value != _answerStatus;
      _answerStatus = value;
      if (changed)
        this.NotifyChanged(AnswerStatusPropertyName);
    }

    /// <summary>
    /// With no argument, the event reports AnswerStatus.
    /// </summary>
    protected void NotifyChanged(string propertyName = AnswerStatusPropertyName) {
      if (this.Changed != null)
        this.Changed(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    #endregion Protected Methods

    #endregion Methods

  }
}
