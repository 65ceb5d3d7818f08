/*
 * Drives a signed-in phone against the in-memory server. Tasks and forwards are seeded through
 * Session, then pickers, taps and clicks change what the app shows. The asserted labels are the
 * counts that the server's Dashboard_API_List computes for the chosen period and task filter.
 */
using System.Linq;
using Xunit;

namespace App2.Tests
{
    /// <summary>Jobs 8 and 9: the dashboard and the notifications.</summary>
    public class DashboardTests
    {
        [Fact]
        public void Dashboard_CountsByStatusAndPriority_ForAllAndCreated_OpensRows_AndSurvivesUnreachableServer()
        {
            var phone = Session.SignedIn();
            Session.CreateTask(1, "Own urgent", 1);
            int forwarded = Session.CreateTask(2, "From Ben", 3);
            Session.Forward(forwarded, 2, 1);
            // Setting Iscompleted to 1 moves the forwarded task to Completed. Under All, the month
            // then has 2 tasks: the own task, still 0, is Processing, and the forwarded one is
            // Completed.
            Session.Post("Task_API_Edit", new { Tid = forwarded, Title = "From Ben", Tsid = 1, Priorityid = 3, Durationindays = 3, Description = "d", Iscompleted = 1 });

            phone.Run("pick dataPicker This Month");
            string screen = phone.Run("pick createdPicker All");
            Assert.Contains("totaltaskt label: 2", screen);
            Assert.Contains("totalprocesst label: 1", screen);
            Assert.Contains("totalcomplatedt label: 1", screen);
            Assert.Contains("taskpanddingt label: 0", screen);
            // Created counts only the tasks the signed-in user made, so the forwarded task drops
            // out.
            Assert.Contains("totaltaskt label: 1", phone.Run("pick createdPicker Created"));

            // The filter is still Created from the step above, so only the own task is counted
            // here.
            screen = phone.Run("tap TOTAL TASK");
            Assert.Contains("totaltaskHigh label: 1", screen);
            Assert.Contains("totaltaskLow label: 0", screen);
            screen = phone.Run("tap Very Important");
            Assert.StartsWith("== TaskList: Task List(1)", screen);
            Assert.Contains("Own urgent", screen);

            phone.Run("up");
            Assert.StartsWith("== AddNewTask", phone.Run("click NEW TASK"));
            phone.Run("up");
            Assert.StartsWith("== TaskList", phone.Run("click REPORTS"));

            phone.Run("up");
            // Unreachable runs the pick while the server cannot answer, and the screen must show
            // the server-error alert.
            Assert.Contains("ALERT Alert: Server error. Please try again. [Ok]", Session.Unreachable(phone, "pick dataPicker This Week"));
            screen = phone.Run("Ok");
            Assert.StartsWith("== HomePage: Dashboard", screen);
            Assert.DoesNotContain("Loading...", screen);
        }

        [Fact]
        public void Notifications_AreMarkedReadOnServer_AndListed()
        {
            var phone = Session.SignedIn("ben");
            int tid = Session.CreateTask(1, "Check stock");
            Session.Forward(tid, 1, 2);
            phone.Run("pick dataPicker This Month");

            string screen = phone.Run("click Notifications");
            Assert.StartsWith("== NotificationList: Notifications", screen);
            Assert.Contains("Task: Check stock", screen);
            // The Dashboard endpoint filters only tasks by date, so the notes come back whatever
            // the period.
            var notes = Session.Post("Dashboard_API_List", new { Uid = 2, Companyid = 1, Name = "This Week", Ssoid = "All" })["Notification"];
            Assert.All(notes, note => Assert.Equal(1, (int)note["Isread"]));
            // Forward adds one note for the receiver, so exactly one note is expected.
            Assert.Single(notes);
        }
    }
}
