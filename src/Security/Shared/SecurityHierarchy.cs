/*
 * Defines, once per process in the static constructor, the fixed template tree of actions from
 * which RoleSecurity and UserSecurity build their own copies. Each node is registered by name in
 * the case-insensitive AllNodes map and attached to its parent's ChildNodes, so a parent must be
 * created before its children; the order of calls below keeps that. Copies are made by walking
 * Root.ChildNodes, so only nodes reachable from Root take part in permission trees. Root itself
 * has no parent and an empty description.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Text;

namespace PritaNor.Blaise.Security.Shared
{
    public static class SecurityHierarchy
    {

        /// <summary>
        /// Field initializers run before the static constructor body, so this map already exists
        /// when Root is added to it.
        /// </summary>
        public static Dictionary<string, SecurityHierarchyNode> AllNodes = new Dictionary<string, SecurityHierarchyNode>(StringComparer.OrdinalIgnoreCase);

        public static SecurityHierarchyNode Root { get; private set; }
       

        static SecurityHierarchy()
        {
            // Root is created directly rather than through CreateAndAddNode because it has no
            // parent to attach to and gets an empty description.
            Root = new SecurityHierarchyNode() {Name = "Root", Description ="", Level = 1, ParentName = string.Empty };
            AllNodes.Add(Root.Name, Root);


            // Level is stored exactly as passed and is never derived from the parent's Level.
            CreateAndAddNode("Deployment", 1, Root.Name);
            CreateAndAddNode("Deployment.ServerParkManagement", 2, "Deployment");
            CreateAndAddNode("Deployment.InstrumentManagement", 2, "Deployment");
            CreateAndAddNode("AppManagement", 1, Root.Name);
            CreateAndAddNode("SurveyDataAccess", 1, Root.Name);
            CreateAndAddNode("UserManagement", 1, Root.Name);
            // The parent comes only from the parentName argument, not from the name: these user
            // entries sit under UserManagement though their names start with user.
            CreateAndAddNode("user.createuser", 2, "UserManagement");
            CreateAndAddNode("user.updateuser", 2, "UserManagement");
            CreateAndAddNode("user.removeuser", 2, "UserManagement");
            CreateAndAddNode("user.createrole", 1, "UserManagement");
            CreateAndAddNode("user.updaterole", 1, "UserManagement");
            CreateAndAddNode("user.removerole", 1, "UserManagement");
            CreateAndAddNode("CATI", 1, Root.Name);
            CreateAndAddNode("CATI.setcatispecification", 2, "CATI");
            // Likewise CATI.setgeneralparameters hangs under CATI.setcatispecification, and its
            // own child under it, though neither name carries the setcatispecification segment.
            CreateAndAddNode("CATI.setgeneralparameters", 3, "CATI.setcatispecification");
            CreateAndAddNode("CATI.setgeneralparameters.setsurveydescription", 4, "CATI.setgeneralparameters");
            CreateAndAddNode("CATI.setappointmentparameters", 3, "CATI.setcatispecification");
            CreateAndAddNode("CATI.setappointmentparameters.setappointmentbuffer", 4, "CATI.setappointmentparameters");
            CreateAndAddNode("CATI.setappointmentparameters.setkeeptimeofexpiredappointment", 4, "CATI.setappointmentparameters");
            CreateAndAddNode("CATI.setappointmentparameters.settreatexpiredappointmentasmedium", 4, "CATI.setappointmentparameters");
            CreateAndAddNode("CATI.setdaybatchparameters", 3, "CATI.setcatispecification");
            CreateAndAddNode("CATI.setdaybatchparameters.setdaybatchsize", 4, "CATI.setdaybatchparameters");
            CreateAndAddNode("CATI.setdaybatchparameters.setmaxnumberofcalls", 4, "CATI.setdaybatchparameters");
            CreateAndAddNode("CATI.setdaybatchparameters.setdaysbetweennoanswers", 4, "CATI.setdaybatchparameters");
            CreateAndAddNode("CATI.setdaybatchparameters.setdaysbetweenansweringmachine", 4, "CATI.setdaybatchparameters");
            CreateAndAddNode("CATI.setschedulerparameters", 3, "CATI.setcatispecification");
            CreateAndAddNode("CATI.setschedulerparameters.setmaxnumberofbusydials", 4, "CATI.setschedulerparameters");
            CreateAndAddNode("CATI.setschedulerparameters.setmaxnumberofdials", 4, "CATI.setschedulerparameters");
            CreateAndAddNode("CATI.setschedulerparameters.setminimumtimebetweennoanswer", 4, "CATI.setschedulerparameters");
            CreateAndAddNode("CATI.setschedulerparameters.setminutesbetweenbusydials", 4, "CATI.setschedulerparameters");
            CreateAndAddNode("CATI.setschedulerparameters.setnosamedayansweringmachinecalls", 4, "CATI.setschedulerparameters");
            CreateAndAddNode("CATI.setschedulerparameters.setgroupdeactivationdelay", 4, "CATI.setschedulerparameters");
            CreateAndAddNode("CATI.setschedulerparameters.setinterviewerdeactivationdelay", 4, "CATI.setschedulerparameters");
            CreateAndAddNode("CATI.setschedulerparameters.setonlyexpireondeactiviationdelays", 4, "CATI.setschedulerparameters");
            CreateAndAddNode("CATI.setfieldselection", 3, "CATI.setcatispecification");
            CreateAndAddNode("CATI.setfieldselection.setwritetohist", 4, "CATI.setfieldselection");
            CreateAndAddNode("CATI.setselectfieldsettings", 3, "CATI.setcatispecification");
            CreateAndAddNode("CATI.setselectfieldsettings.setfields", 4, "CATI.setselectfieldsettings");
            // These two are the deepest entries, five steps below Root: CATI,
            // setcatispecification, setselectfieldsettings, setfields, then the entry itself.
            CreateAndAddNode("CATI.setselectfieldsettings.setfields.setfieldinclude", 5, "CATI.setselectfieldsettings.setfields");
            CreateAndAddNode("CATI.setselectfieldsettings.setfields.setfieldvalues", 5, "CATI.setselectfieldsettings.setfields");
            CreateAndAddNode("CATI.setselectfieldsettings.setactive", 4, "CATI.setselectfieldsettings");
            CreateAndAddNode("CATI.setsortfieldsettings", 3, "CATI.setcatispecification");
            CreateAndAddNode("CATI.setsortfieldsettings.setactive", 4, "CATI.setsortfieldsettings");
            CreateAndAddNode("CATI.settimezonesettings", 3, "CATI.setcatispecification");
            CreateAndAddNode("CATI.settimezonesettings.setappointmentgrace", 4, "CATI.settimezonesettings");
            CreateAndAddNode("CATI.settimezonesettings.setdonotcallbefore", 4, "CATI.settimezonesettings");
            CreateAndAddNode("CATI.settimezonesettings.setdonotcallafter", 4, "CATI.settimezonesettings");
            CreateAndAddNode("CATI.setsurveydaysettings", 3, "CATI.setcatispecification");
            // From here on, entries are direct children of CATI alongside setcatispecification.
            CreateAndAddNode("CATI.createdaybatch", 2, "CATI");
            CreateAndAddNode("CATI.revokecase", 2, "CATI");
            CreateAndAddNode("CATI.makesuperappointment", 2, "CATI");
            CreateAndAddNode("CATI.adddaybatchrecord", 2, "CATI");
            CreateAndAddNode("CATI.updatedaybatchentry", 2, "CATI");
            CreateAndAddNode("CATI.removefromdaybatch", 2, "CATI");
            CreateAndAddNode("CATI.setdialednumber", 2, "CATI");
            CreateAndAddNode("CATI.backupinstrumentdata", 2, "CATI");
            CreateAndAddNode("CATI.clearinstrumentdata", 2, "CATI");
            CreateAndAddNode("CATI.viewcatispecificationpage", 2, "CATI");
            CreateAndAddNode("CATI.selectfromcaseinfo", 2, "CATI");
            CreateAndAddNode("CATI.selectfromdaybatch", 2, "CATI");
            CreateAndAddNode("CATI.selectfromdaybatchmeta", 2, "CATI");
            CreateAndAddNode("CATI.selectfromdialhistory", 2, "CATI");
            CreateAndAddNode("CATI.selectfromevents", 2, "CATI");






        }

        static void CreateAndAddNode(string name, int level, string parentName)
        {
            // A name already present is skipped silently, so the first definition wins and a later
            // duplicate, even with another parent, changes nothing.
            if (!SecurityHierarchy.AllNodes.ContainsKey(name))
            {
                // Description is whatever SR.GetString returns for the key formed from "Action."
                // and the name, for example "Action.CATI.revokecase".
                SecurityHierarchyNode node = new SecurityHierarchyNode() { Name = name, Description = SR.GetString("Action." + name), Level = level, ParentName = parentName };
                SecurityHierarchy.AllNodes.Add(name, node);
                // If parentName is unknown the node stays registered in AllNodes but is never
                // linked, so it is unreachable from Root and left out of role and user trees.
                if (SecurityHierarchy.AllNodes.ContainsKey(parentName))
                {
                    node.ParentNode = SecurityHierarchy.AllNodes[parentName];
                    if (!SecurityHierarchy.AllNodes[parentName].ChildNodes.ContainsKey(name))
                    {
                        SecurityHierarchy.AllNodes[parentName].ChildNodes.Add(name, node);
                    }
                }
            }
        }
    }
}
