using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement
{
    /// <summary>
    /// A text in one role, such as "Category" or "Message".
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class RoleText
    {
        [DataMember]
        public string Role { get; set; }

        [DataMember]
        public string Text { get; set; }
    }

    public interface IHasRoleTexts
    {
        IEnumerable<RoleText> RoleTexts { get; set; }
    }
}
