/*
 * Pairs the text of a dial menu entry with the treatment it selects.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class DialMenuItem
    {
        public string Text { get; set; }
        public Treatment Treatment { get; set; }
    }
}
