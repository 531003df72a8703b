using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;

namespace PritaNor.Blaise.Layout.Controls
{
/// <summary>Class that provides a container area for special answers.</summary>
/// <seealso cref="Controls.SpecialAnswerControl"/>
public class SpecialAnswersArea : MultiPlaceholder
{
  /// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
  public override ControlKind Kind { get { return ControlKind.SpecialAnswersArea; } }
}
}
