/*
 * Serializable user name and password pair that stamps its own expiry when it is constructed.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/03")]
    public class Credentials
    {
        public Credentials()
        {
            var validUntil = DateTime.Now;
            validUntil = validUntil.ToUniversalTime();
            validUntil = validUntil.AddMinutes(1);
            // Stores the ticks of the UTC time one minute ahead, so ValidUntil travels as a plain
            // Int64.
            this.ValidUntil = validUntil.Ticks;
        }
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public Int64 ValidUntil { get; set; }
    }
}
