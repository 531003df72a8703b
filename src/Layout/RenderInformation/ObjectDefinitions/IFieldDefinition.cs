namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// What a field definition and an other-specify group (through its main field) both offer:
    /// the value type, its categories, the allowed special answers and the closed answer options.
    /// </summary>
    public interface IFieldDefinition : IHasValueType
    {
        SpecialAnswerDefinitionCollection AllowedSpecialAnswers { get; }

        ClosedAnswerOptionDefinitionCollection ClosedAnswerOptions { get; }
    }
}
