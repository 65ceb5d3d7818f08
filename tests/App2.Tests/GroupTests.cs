/*
 * Drives the phone app's group pages through text commands and checks both what the screen shows
 * and what the server holds. GroupList signs in, creates the named groups on the server, and only
 * then opens the group list from side-menu row 3, so the list loads them. ServerGroups and
 * ServerMembers read the server's lists directly. This lets a test confirm that a save, rename or
 * delete reached the server, and is not only shown on screen. Each test starts from a fresh
 * signed-in phone, and the cases where the server cannot be reached are checked through
 * Session.Unreachable.
 */
using System.Linq;
using Xunit;

namespace App2.Tests
{
    /// <summary>Jobs 18 to 21: groups, add or rename, view, add members.</summary>
    public class GroupTests
    {
        /// <summary>
        /// Returns a phone already on the GroupList page. The groups are created in the given
        /// order, so on screen they appear as rows 0, 1 and so on in that order.
        /// </summary>
        static Phone.Phone GroupList(params string[] groups)
        {
            var phone = Session.SignedIn();
            foreach (string name in groups)
                Session.Post("GroupMaster_API_Create", new { Companyid = 1, Uid = 1, GroupName = name });
            phone.Run("menu");
            phone.Run("row ListView 3");
            return phone;
        }

        /// <summary>
        /// Gives the names in the server's GroupTbl for company 1 and user 1, in the server's
        /// order.
        /// </summary>
        static string[] ServerGroups() =>
            Session.Post("GroupMaster_API_List", new { Companyid = 1, Uid = 1 })["GroupTbl"].Select(g => (string)g["GroupName"]).ToArray();

        /// <summary>
        /// Gives the member names that the server lists for one group id.
        /// </summary>
        static string[] ServerMembers(int groupId) =>
            Session.Post("GroupMaster_API_view", new { GroupId = groupId, Uid = 1 })["Groupmemberlist"].Select(m => (string)m["Name"]).ToArray();

        [Fact]
        public void Groups_ListedWithCount_AndOpenNewAndView_AlertingWhenServerUnreachable()
        {
            var phone = Session.SignedIn();
            phone.Run("menu");
            Assert.Contains("ALERT Alert: Server error. Please try again. [Ok]", Session.Unreachable(phone, "row ListView 3"));
            // After Ok on the failed load, no "Loading..." text may remain on the page.
            Assert.DoesNotContain("Loading...", phone.Run("Ok"));

            // A new phone with two groups: the title carries the count, and each row shows a
            // group's name.
            phone = GroupList("Crew", "Office");
            string screen = phone.Screen();
            Assert.StartsWith("== GroupList: Groups(2)", screen);
            Assert.Contains("  0: Crew", screen);
            Assert.Contains("  1: Office", screen);
            Assert.StartsWith("== AddNewGroup: Add New Group", phone.Run("click New Group"));
            // "up" leaves the Add New Group page, so the next row tap acts on the list again.
            phone.Run("up");
            Assert.StartsWith("== GroupView: Office", phone.Run("row groupListView 1"));
        }

        [Fact]
        public void AddGroup_RefusesShortName_SavesAndRefreshesList_AlertingWhenServerUnreachable()
        {
            var phone = GroupList();
            phone.Run("click New Group");
            phone.Run("type CategoryName ab");
            // "ab" has 2 characters, one short of the minimum of 3, so Save stops at the alert.
            Assert.Contains("ALERT Alert: Enter at least 3 characters. [OK]", phone.Run("click Save"));
            phone.Run("OK");
            // The server list stays empty, which proves the refused name was never sent.
            Assert.Empty(ServerGroups());

            phone.Run("type CategoryName Pumps");
            Assert.Contains("ALERT Alert: Server error. Please try again. [Ok]", Session.Unreachable(phone, "click Save"));
            // After the failed save the phone stays on the add page, and the typed name is kept,
            // so a plain retry of Save follows.
            Assert.StartsWith("== AddNewGroup", phone.Run("Ok"));
            string screen = phone.Run("click Save");
            Assert.StartsWith("== GroupList", screen);
            Assert.Contains("  0: Pumps", screen);
            // The server must hold exactly the one saved name.
            Assert.Equal(new[] { "Pumps" }, ServerGroups());

            // A user id above 16 bits lists and saves groups too.
            phone = Session.Open(Session.RememberedSignIn(40000));
            // The same path as GroupList, walked by hand because this phone starts from a
            // remembered sign-in for user 40000.
            phone.Run("menu");
            phone.Run("row ListView 3");
            phone.Run("click New Group");
            phone.Run("type CategoryName Valves");
            Assert.Contains("  0: Valves", phone.Run("click Save"));
        }

        [Fact]
        public void RenameGroup_UpdateSavesNewName_AndRefreshesList()
        {
            var phone = GroupList("Pumps");
            phone.Run("row groupListView 0");
            // The rename field opens already filled with the group's current name.
            Assert.Contains("CategoryName entry: Pumps", phone.Run("click Update Name"));
            phone.Run("type CategoryName Pump crew");
            Assert.StartsWith("== GroupView", phone.Run("click UPDATE"));
            // Going back up to the list shows the new name in place of the old one.
            Assert.Contains("  0: Pump crew", phone.Run("up"));
            Assert.Equal(new[] { "Pump crew" }, ServerGroups());
        }

        [Fact]
        public void ViewGroup_ListsMembers_RemovesOneOnYes_AndDeletesGroup_AlertingWhenServerUnreachable()
        {
            var phone = GroupList("Crew");
            // Users 2 and 3 are made members of group id 1, the first group this fresh server
            // created. Their names appear in the view below.
            Session.Post("GroupMaster_API_Assignto_create", new { GroupId = 1, Uid = 2 });
            Session.Post("GroupMaster_API_Assignto_create", new { GroupId = 1, Uid = 3 });
            Assert.Contains("ALERT Alert: Server error. Please try again. [Ok]", Session.Unreachable(phone, "row groupListView 0"));
            phone.Run("Ok");
            Assert.StartsWith("== GroupView", phone.Run("click Update Name"));
            // Back to the list, then the group is opened again, this time with the server
            // reachable.
            phone.Run("up");
            string screen = phone.Run("row groupListView 0");
            // Each member row shows the name, then "|", then the company.
            Assert.Contains("  0: Ben Joseph | Acme Traders", screen);
            Assert.Contains("  1: Chitra Nair | Blue River Works", screen);

            Assert.Contains("ALERT Delete: Are you sure to delete? [Ok/Cancel]", phone.Run("row groupmamberListView 0"));
            // Cancel keeps the member, so Ben Joseph is still row 0.
            Assert.Contains("  0: Ben Joseph", phone.Run("Cancel"));
            phone.Run("row groupmamberListView 0");
            Assert.DoesNotContain("Ben Joseph", phone.Run("Ok"));
            // Only Chitra Nair may remain on the server, which proves Ok removed the member there
            // too.
            Assert.Equal(new[] { "Chitra Nair" }, ServerMembers(1));

            Assert.StartsWith("== AddMamberGroup: Add Member", phone.Run("click Add Member"));
            phone.Run("up");
            // Deleting the group returns to the list, and both the screen and the server must no
            // longer have Crew.
            screen = phone.Run("click Delete Group");
            Assert.StartsWith("== GroupList", screen);
            Assert.DoesNotContain("Crew", screen);
            Assert.Empty(ServerGroups());
        }

        [Fact]
        public void AddMembers_RefusesNobody_AddsCheckedOnes_AndRefreshesGroup_AlertingWhenServerUnreachable()
        {
            var phone = GroupList("Crew");
            phone.Run("row groupListView 0");
            Assert.Contains("ALERT Alert: Server error. Please try again. [Ok]", Session.Unreachable(phone, "click Add Member"));
            phone.Run("Ok");
            phone.Run("up");
            phone.Run("click Add Member");
            // Submit with no one checked is refused.
            Assert.Contains("ALERT Alert: Please select atleast one person! [Ok]", phone.Run("click Submit"));
            phone.Run("Ok");

            // Picking a designation fills the list with unchecked rows shaped "[ ] | name |
            // company".
            Assert.Contains("  0: [ ] | Ben Joseph | Acme Traders", phone.Run("pick designationpickeractive Engineer"));
            phone.Run("click Company");
            string screen = phone.Run("pick companypickeractive Blue River Works");
            Assert.Contains("  0: [ ] | Chitra Nair | Blue River Works", screen);
            // Rows 0 and 1 of the company list are Chitra Nair and Dev Mehta. Both are checked.
            phone.Run("check companyListView 0");
            phone.Run("check companyListView 1");
            Assert.Contains("ALERT Alert: Member added [Ok/Add More]", phone.Run("click Submit"));
            // Ok on the success alert returns to the group's view, which now lists both new
            // members.
            screen = phone.Run("Ok");
            Assert.StartsWith("== GroupView: Crew", screen);
            Assert.Contains("  0: Chitra Nair | Blue River Works", screen);
            Assert.Contains("  1: Dev Mehta | Blue River Works", screen);
            Assert.Equal(new[] { "Chitra Nair", "Dev Mehta" }, ServerMembers(1));
        }
    }
}
