/*
 * Checks the task pages of the phone app. It covers new tasks, attachments, the image editor,
 * assigning people, the task list with its filter, the task view, replies and editing. Small
 * helpers build each starting point: NewTaskPage opens the new-task form, AttachmentPage saves a
 * valid task to reach the attachment page, and OpenTask opens a task from the list. Picked answers
 * the file chooser by swapping Console.In, and TempFile makes files with exact names. The results
 * are checked against the server through Session.ViewTask.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace App2.Tests
{
    /// <summary>Jobs 10 to 17: new task, attachments, image editor, assignment, task list, task view, replies, edit.</summary>
    public class TaskTests
    {
        /// <summary>
        /// Runs a command whose file chooser reads a path from the console, and feeds it the given
        /// path. The finally block restores the real input even when the command throws. Console.In
        /// is process-wide, so this is one reason the assembly runs tests one at a time.
        /// </summary>
        static string Picked(Phone.Phone phone, string command, string path)
        {
            var input = Console.In;
            Console.SetIn(new StringReader(path + "\n"));
            try { return phone.Run(command); }
            finally { Console.SetIn(input); }
        }

        static string TempFile(string name, string text)
        {
            // Each file gets its own folder named by a fresh Guid in "N" form. The file can then
            // keep the exact name the screen must show, without clashing with other files.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        static Phone.Phone NewTaskPage()
        {
            var phone = Session.SignedIn();
            phone.Run("click NEW TASK");
            return phone;
        }

        [Fact]
        public void NewTask_FromMasterLists_SavesTask_AndOpensAttachmentPage_AlertingWhenServerUnreachable()
        {
            var phone = NewTaskPage();
            string screen = phone.Screen();
            // The priority picker starts on Routine, and the subject picker starts with nothing
            // chosen.
            Assert.Contains("prioritypickeractivevalue picker: Very Important | Important | *Routine", screen);
            Assert.Contains("subjectpickeractivevalue picker: Sales | Accounts | Support", screen);
            phone.Run("type entertasktitle Fix pump");
            phone.Run("type description The pump leaks");
            phone.Run("pick subjectpickeractivevalue Support");
            phone.Run("pick daypickeractivevalue 5");
            Assert.Contains("ALERT Alert: Server error. Please try again. [Ok]", Session.Unreachable(phone, "click Save"));
            // After a failed save the form stays open, and Save is tried again with the same
            // values.
            Assert.StartsWith("== AddNewTask", phone.Run("Ok"));

            screen = phone.Run("click Save");
            Assert.StartsWith("== UploadImageNewTask: File Attachment", screen);
            Assert.Contains("tasktitle label: Fix pump", screen);
            // The first task this fresh server stores has id 1. Its subject, its default priority
            // and the 5 days picked must all match.
            var task = Session.ViewTask(1)["TaskSinglefull"][0];
            Assert.Equal("Support", (string)task["Tasksubjectname"]);
            Assert.Equal("Routine", (string)task["Priorityname"]);
            Assert.Equal(5, (int)task["Durationindays"]);

            // A user id above 16 bits reaches the server, which knows no such user and refuses it.
            phone = Session.Open(Session.RememberedSignIn(40000));
            phone.Run("click NEW TASK");
            phone.Run("type entertasktitle Fix pump");
            phone.Run("type description The pump leaks");
            phone.Run("pick subjectpickeractivevalue Support");
            // Here the save reaches the server, and the server answers with "failed".
            Assert.Contains("ALERT Alert: failed [Ok]", phone.Run("click Save"));
        }

        [Fact]
        public void NewTask_RefusesMissingTitleDescriptionOrSubject()
        {
            var phone = NewTaskPage();
            // The checks run in a fixed order: title, then description, then subject. Each one is
            // passed in turn below.
            Assert.Contains("ALERT Alert: Value Required [OK]", phone.Run("click Save"));
            phone.Run("OK");
            phone.Run("type entertasktitle Fix pump");
            Assert.Contains("ALERT Alert: Value Required [OK]", phone.Run("click Save"));
            phone.Run("OK");
            phone.Run("type description The pump leaks");
            Assert.Contains("ALERT Alert: Please Select Subject [OK]", phone.Run("click Save"));
            Assert.StartsWith("== AddNewTask", phone.Run("OK"));
            // The server has no task 1, so none of the refused saves stored anything.
            Assert.Equal("failed", (string)Session.ViewTask(1)["response"]);
        }

        /// <summary>
        /// Fills the three required fields and saves, which leaves the phone on the attachment page
        /// for task 1.
        /// </summary>
        static Phone.Phone AttachmentPage()
        {
            var phone = NewTaskPage();
            phone.Run("type entertasktitle Fix pump");
            phone.Run("type description The pump leaks");
            phone.Run("pick subjectpickeractivevalue Sales");
            phone.Run("click Save");
            return phone;
        }

        [Fact]
        public void Attachments_UploadListDelete_RefuseNothingChosen_ThenAssignPage()
        {
            var phone = AttachmentPage();
            // Upload is refused until a file has been chosen.
            Assert.Contains("ALERT Alert: Please Select Image File! [Ok]", phone.Run("click Upload"));
            phone.Run("Ok");

            // Choosing a document shows its file name before the upload.
            Assert.Contains("selectedfilename label: notes.txt", Picked(phone, "click Document", TempFile("notes.txt", "pump notes")));
            Assert.Contains("ALERT Alert: File uploaded [Ok]", phone.Run("click Upload"));
            Assert.Contains("  0: 1 | notes.txt", phone.Run("Ok"));
            // The server must now hold exactly one attachment for the task.
            Assert.Single(Session.ViewTask(1)["Taskattachment"]);

            Assert.Contains("ALERT Delete!: Are you sure want to delete? [Yes/No]", phone.Run("row urlImageListView 0"));
            // No keeps the row, and a second tap followed by Yes removes it from both the list and
            // the server.
            Assert.Contains("  0: 1 | notes.txt", phone.Run("No"));
            phone.Run("row urlImageListView 0");
            Assert.DoesNotContain("notes.txt", phone.Run("Yes"));
            Assert.Empty(Session.ViewTask(1)["Taskattachment"]);

            // Skip and Next both lead to the assign page. "up" returns to the attachment page
            // between the two.
            Assert.StartsWith("== AssignMaster: Assign To", phone.Run("click Skip"));
            phone.Run("up");
            Assert.StartsWith("== AssignMaster: Assign To", phone.Run("click Next"));
        }

        [Fact]
        public void EditImage_TappingChosenPicture_OpensImageEditorWithIt()
        {
            var phone = AttachmentPage();
            string picture = TempFile("pump.png", "png bytes");
            Assert.Contains("selectedfilename label: pump.png", Picked(phone, "click Image", picture));

            // Tapping the preview opens the image editor, which must show the full path of the
            // chosen file.
            string screen = phone.Run("tap signatureImage");
            Assert.StartsWith("== SfImageEditorPage", screen);
            Assert.Contains("editor image editor: " + picture, screen);
        }

        [Fact]
        public void Assign_ListsPeopleByTab_ForwardsCheckedOnes_AndReturnsHome_AlertingWhenServerUnreachable()
        {
            var phone = AttachmentPage();
            Assert.Contains("ALERT Alert: Server error. Please try again. [Ok]", Session.Unreachable(phone, "click Next"));
            phone.Run("Ok");
            phone.Run("up");
            string screen = phone.Run("click Next");
            Assert.Contains("designationpickeractive picker: Manager | Engineer | Accountant", screen);
            // Submitting with nobody checked must raise this message.
            Assert.Contains("oPlease select atleast one person!", phone.Run("click Submit"));
            phone.Run("Ok");

            phone.Run("click Group");
            // The group is created on the server while the Group tab is open, before the test
            // switches to the Company tab.
            Session.Post("GroupMaster_API_Create", new { Companyid = 1, Uid = 1, GroupName = "Crew" });
            phone.Run("click Company");
            screen = phone.Run("pick companypickeractive Blue River Works");
            Assert.Contains("  0: [ ] | Chitra Nair | Blue River Works", screen);
            Assert.Contains("  1: [ ] | Dev Mehta | Blue River Works", screen);
            // Row 1 of the Blue River Works list is Dev Mehta, the only person checked.
            phone.Run("check companyListView 1");
            phone.Run("type remark please fix");
            Assert.Contains("ALERT Alert: Server error. Please try again. [Ok]", Session.Unreachable(phone, "click Submit"));
            // A failed submit keeps the assign page, with the check and the remark still there for
            // the retry.
            Assert.StartsWith("== AssignMaster", phone.Run("Ok"));

            Assert.Contains("ALERT Alert: Task assigned [Ok/Assign More]", phone.Run("click Submit"));
            Assert.StartsWith("== HomePage: Dashboard", phone.Run("Ok"));
            var forwarded = Session.ViewTask(1)["Assigntolist"];
            // The server must list exactly one forwarded person, Dev Mehta.
            Assert.Equal("Dev Mehta", (string)forwarded.Single()["Name"]);
        }

        [Fact]
        public void TaskList_ShowsCount_FiltersRefreshes_AndOpensTask()
        {
            var phone = Session.SignedIn();
            // The third argument is the priority. Across these tests, 1 shows as Very Important, 2
            // as Important and 3 as Routine.
            Session.CreateTask(1, "Urgent one", 1);
            Session.CreateTask(1, "Routine one", 3);
            phone.Run("menu");
            Assert.StartsWith("== TaskList: Task List(2)", phone.Run("row ListView 2"));

            Session.CreateTask(1, "Late one", 1);
            // The task created after the list opened appears only after a refresh, which moves the
            // count from 2 to 3.
            Assert.StartsWith("== TaskList: Task List(3)", phone.Run("refresh taskItemListView"));
            Assert.Contains("Apply Filter", phone.Run("click filter.png"));
            phone.Run("pick priorityPicker Routine");
            string screen = phone.Run("click Apply");
            Assert.StartsWith("== TaskList: Task List(1)", screen);
            // The Routine filter leaves 1 of the 3 tasks. Its row shows the title, the priority,
            // the subject and the status.
            Assert.Contains("  0: Routine one |  Routine | Sales | Processing", screen);

            Assert.StartsWith("== TaskView: Routine one", phone.Run("row taskItemListView 0"));
        }

        /// <summary>
        /// Opens the task list from side-menu row 2, then opens the given row, and returns the
        /// resulting screen.
        /// </summary>
        static string OpenTask(Phone.Phone phone, int row)
        {
            phone.Run("menu");
            phone.Run("row ListView 2");
            return phone.Run("row taskItemListView " + row);
        }

        [Fact]
        public void ViewTask_ShowsDetailsInPriorityColour_AndEditOnlyForCreator()
        {
            var phone = Session.SignedIn();
            int tid = Session.CreateTask(1, "Fix pump", 2);
            // Forwards the task from user 1 to user 2, Ben Joseph, who then appears in the
            // forwarded list.
            Session.Forward(tid, 1, 2);
            OpenTask(phone, 0);
            // The task view opens with its details hidden. Tapping the title shows them, and
            // tapping it again hides them, as the later check confirms.
            Assert.DoesNotContain("status label", phone.Screen());

            string screen = phone.Run("tap Fix pump");
            Assert.Contains("status label: Processing", screen);
            Assert.Contains("priority label: Important", screen);
            Assert.Contains("createdby label: Asha Rao", screen);
            Assert.Contains("days label: 3 Days", screen);
            Assert.Contains("subject label: Sales", screen);
            Assert.Contains("description label: Fix pump details", screen);
            Assert.Contains("ForwardedListView list:\n  0: Ben Joseph", screen);
            Assert.Contains("EditName button: [Edit]", screen);
            var priority = (Label)phone.Top().FindByName("priority");
            // The Important priority label is drawn in #FF902B.
            Assert.Equal(Color.FromHex("#FF902B"), priority.TextColor);
            Assert.StartsWith("== AssignMaster", phone.Run("click Assign To"));
            phone.Run("up");
            Assert.DoesNotContain("status label", phone.Run("tap Fix pump"));

            phone.Run("menu");
            phone.Run("row ListView 4");
            // After sign-out from menu row 4, signing in as ben opens the same task. Ben gets
            // Assign To but no Edit, because he did not create the task.
            Session.SignIn(phone, "ben");
            OpenTask(phone, 0);
            screen = phone.Run("tap Fix pump");
            Assert.Contains("AssignTo button: [Assign To]", screen);
            Assert.DoesNotContain("[Edit]", screen);
        }

        [Fact]
        public void Replies_SendTextAndAttachment_ShowAll_AndOpenAttachments()
        {
            var phone = Session.SignedIn();
            int tid = Session.CreateTask(1, "Fix pump");
            Session.Forward(tid, 1, 2);
            Session.Forward(tid, 1, 4);
            // This reply goes between users 2 and 4, so asha is neither its sender nor its
            // receiver. It stays hidden until the checkbox shows all replies.
            Session.Post("Task_API_Replyremark_create", new { Tid = tid, Suid = 2, Ruid = 4, Remark = "between others", Istext = 1 });
            // Attaches a 4-byte file, plan.pdf, straight to the task on the server.
            Session.Post("TaskAttachment_API_Create", new { Tid = tid, Attachment = Convert.ToBase64String(new byte[] { 1, 2, 3, 4 }), Filename = "plan.pdf" });
            // The reply picker lists the two people the task was forwarded to.
            Assert.Contains("personpickeractivevalue picker: Ben Joseph | Dev Mehta", OpenTask(phone, 0));

            Assert.Contains("Please select user first", phone.Run("click Send"));
            phone.Run("OK");
            phone.Run("pick personpickeractivevalue Ben Joseph");
            // Send checks for a chosen person first, then for reply text.
            Assert.Contains("Enter reply text !!", phone.Run("click Send"));
            phone.Run("OK");
            phone.Run("type replytext hello ben");
            string screen = phone.Run("click Send");
            Assert.Contains("ReplyListView list:\n  0: Asha Rao >> Ben Joseph | hello ben", screen);
            Assert.DoesNotContain("between others", screen);
            // Checking the box shows every reply, and checking it again hides the others' reply.
            Assert.Contains("between others", phone.Run("check checkbox"));
            Assert.DoesNotContain("between others", phone.Run("check checkbox"));

            Assert.Contains("ACTION SHEET Attachment: Send? [Document/Image/Cancel]", phone.Run("tap print"));
            Assert.Contains("ALERT Alert: Attachment sent [OK]", Picked(phone, "Document", TempFile("photo.jpg", "jpeg")));
            // The sent attachment becomes reply row 1, shown by its file name.
            Assert.Contains("  1: Asha Rao >> Ben Joseph | photo.jpg", phone.Run("OK"));

            var output = Console.Out;
            var browser = new StringWriter();
            // Opening an attachment writes a "Browser:" line to the console. Console.Out is
            // captured here and restored in the finally block.
            Console.SetOut(browser);
            try
            {
                phone.Run("row ReplyListView 1");
                phone.Run("tap Fix pump");
                phone.Run("row AttachementListView 0");
            }
            finally { Console.SetOut(output); }
            // The reply attachment holds the 4 characters "jpeg", which is 4 bytes, and the task
            // attachment holds 4 bytes as well.
            Assert.Matches(@"Browser: http://127\.0\.0\.1:\d+/files/1/photo\.jpg \(4 bytes\)", browser.ToString());
            Assert.Matches(@"Browser: http://127\.0\.0\.1:\d+/files/0/plan\.pdf \(4 bytes\)", browser.ToString());
        }

        [Fact]
        public void EditTask_ShowsValuesWithStatus_AndUpdateSaves()
        {
            var phone = Session.SignedIn();
            int tid = Session.CreateTask(1, "Fix pump", 1);
            OpenTask(phone, 0);
            phone.Run("tap Fix pump");
            string screen = phone.Run("click Edit");
            Assert.StartsWith("== AddNewTask: Update Task", screen);
            Assert.Contains("entertasktitle entry: Fix pump", screen);
            // The edit form opens filled with the task's values. Priority 1 shows as Very
            // Important, 3 days is selected, and a status picker appears starting on Processing.
            Assert.Contains("prioritypickeractivevalue picker: *Very Important", screen);
            Assert.Contains("daypickeractivevalue picker: 1 | *3 | 5", screen);
            Assert.Contains("statuspickeractivevalue picker: Completed | *Processing | Pending", screen);
            phone.Run("type entertasktitle Fix pump now");
            phone.Run("pick statuspickeractivevalue Pending");

            // UPDATE returns to the dashboard, and the server must hold the new title and status.
            Assert.StartsWith("== HomePage: Dashboard", phone.Run("click UPDATE"));
            var task = Session.ViewTask(tid)["TaskSinglefull"][0];
            Assert.Equal("Fix pump now", (string)task["Title"]);
            Assert.Equal("Pending", (string)task["TStatus"]);
        }
    }
}
