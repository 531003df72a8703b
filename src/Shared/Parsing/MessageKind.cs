/*
 * Severity levels used by parse errors and validation messages.
 */
namespace PritaNor.Blaise.Shared.Parsing
{
    public enum MessageKind { Error, Warning, Information };
}
