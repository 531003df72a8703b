/*
 * Wraps a generic security claim that holds a list of CATI groups, serialised by ToXml. AddGroup
 * and RemoveGroup edit the parsed Claim list, then write the whole list back into the generic
 * claim's Definition, so both stay in step after each change. GetGroups copies the names into new
 * CatiGroup objects, so editing those does not touch the claim.
 */
using System;
using System.Collections.Generic;
using DataContract = PritaNor.Blaise.Runtime.DataContract;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.BusinessLogic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
    public class CatiGroupClaim : GenericBaseClaim<DataContract.Cati.CatiGroupClaim>
    {
        public IGenericClaim GenericClaim { get; set; }

        public CatiGroupClaim(IGenericClaim genericClaim)
            : base(genericClaim)
        {
            if (genericClaim == null)
            {
                throw new ArgumentNullException("genericClaim");
            }

            GenericClaim = genericClaim;

            // When the base provides no parsed claim, start from an empty group list so that
            // adding, removing and listing never meet a null list.
            if (this.Claim == null)
            {
                this.Claim = new DataContract.Cati.CatiGroupClaim
                {
                    Groups = new List<DataContract.Cati.CatiGroup>()
                };
            }
        }

        public void AddGroup(ICatiGroup group)
        {
            // Names are not checked for duplicates, so adding a group that is already present
            // stores it twice.
            this.Claim.Groups.Add(new DataContract.Cati.CatiGroup() { Name = group.Name });

            this.GenericClaim.Definition = this.ToXml();
        }

        public void RemoveGroup(ICatiGroup group)
        {
            // Only the first entry with a matching name is removed, and Definition is rewritten
            // only when an entry was actually removed.
            int index = this.Claim.Groups.FindIndex(gr => gr.Name == group.Name);

            if (index >= 0)
            {
                this.Claim.Groups.RemoveAt(index);

                this.GenericClaim.Definition = this.ToXml();
            }
        }

        public List<ICatiGroup> GetGroups()
        {
            var groups = new List<ICatiGroup>();

            this.Claim.Groups.ForEach(gr =>
            {
                groups.Add(new CatiGroup() { Name = gr.Name });
            }
            );

            return groups;
        }

        public override string ToString()
        {
            return this.ToXml();
        }
    }
}
