/*
 * Declares three versions of a WCF security-management service contract that share one contract
 * Name but differ in XML namespace. Each newer interface extends the older ones, so one class
 * implementing the top interface must provide every operation of all three: users, roles,
 * permissions, server parks, claims and user session reporting. The method names carry version
 * suffixes and the versions use different user data types, which keeps every operation name
 * distinct in the combined contract, as WCF requires.
 */
using System.ServiceModel;
using PritaNor.Blaise.Security.DataContract.Management;

namespace PritaNor.Blaise.Security.Management.IServiceContract
{
        /// <summary>
        /// The oldest contract is listed here both directly and through the middle one. C# merges
        /// these into one inherited set, so each of its operations is declared only once for the
        /// implementer.
        /// </summary>
        [ServiceContract(
            Namespace = "http://schemas.surveyplatform.example/security/2016/06",
            Name = "ISecurityManagementService")]
        public interface ISecurityManagementService : ISecurityManagementService201603, ISecurityManagementService2013
        {
            [OperationContract]
            void CreateUser201606(User201606 userToCreate);
            
            [OperationContract]
            void UpdateUser201606 (User201606 userToUpdate);
            
            [OperationContract]
            void RemoveUser201606(User201606 userToRemove);
            
            [OperationContract]
            User201606[] GetAllUsers201606();

            [OperationContract]
            void UpdateUserPermissions(long userId, ActionPermission[] permissions);
            
            [OperationContract]
            User201606 GetUser201606(string userName);

            [OperationContract]
            bool RemoveServerPark(string parkName);
            
            [OperationContract]
            Role[] GetRoles();
            
            [OperationContract]
            Role GetRole(long roleId);

            [OperationContract]
            long CreateRole(Role role);

            [OperationContract]
            long CopyRole(long roleId);

            [OperationContract]
            void UpdateRole(Role role);
                        
            [OperationContract]
            void UpdateRolePermissions(long roleId, ActionPermission[] permissions);

            [OperationContract]
            void DeleteRole(long roleId);

            [OperationContract]
            void ReportUserLogin(string userName);
            
            [OperationContract]
            void ReportUserActivity(string userName);

            [OperationContract]
            void ReportUserLogout(string userName);
        }

        /// <summary>
        /// Both newer contracts inherit these operations, so the implementing class serves them
        /// alongside the operations that use the newer user types.
        /// </summary>
        [ServiceContract(
            Namespace = "http://schemas.surveyplatform.example/security/2013/03",
            Name = "ISecurityManagementService")]
        public interface ISecurityManagementService2013
        {
        [OperationContract]
        void CreateUser(User userToCreate);

        [OperationContract]
        void UpdateUser(User userToUpdate);

        [OperationContract]
        void RemoveUser(User userToRemove);

        [OperationContract]
        void ChangePassword(string userName, string oldPassword, string newPassword);
        
        [OperationContract]
        User[] GetAllUsers();

        [OperationContract]
        string[] GetActionClaimsForUser(string userName);

        [OperationContract]
        void AddParkClaimToUser(string parkName, string userName);
        }

        [ServiceContract(
            Namespace = "http://schemas.surveyplatform.example/security/2016/03",
            Name = "ISecurityManagementService")]
        public interface ISecurityManagementService201603 : ISecurityManagementService2013
        {
            /// <summary>
            /// These take the middle user type, which sits between the oldest and newest user
            /// types.
            /// </summary>
            [OperationContract]
            void CreateUser2(User2 userToCreate);

            [OperationContract]
            void UpdateUser2(User2 userToUpdate);

            [OperationContract]
            void RemoveUser2(User2 userToRemove);

            [OperationContract]
            User2[] GetAllUsers2();

            [OperationContract]
            User2 GetUser2(string userName);

            [OperationContract]
            GenericClaim GetGenericClaim(string claimType);

            [OperationContract]
            void UpsertGenericClaim(GenericClaim claim);
        }
}
