// Part of the server stand-in: the data it holds in memory and the answer of each endpoint,
// computed from that data and the request. Task status (Iscompleted): 0 Processing,
// 1 Completed, 2 Pending.
using BizBilling.Web.Models;
using BizBillingApp.Model;
using BizBillingApp.Models;
using Newtonsoft.Json;
using Taskattachment = BizBilling.Web.Models.Taskattachment;

namespace TaskServer
{
    class SeedUser
    {
        public int Uid { get; set; }
        public string Name { get; set; }
        public string Ssoid { get; set; }
        public string Password { get; set; }
        public int Designationid { get; set; }
        public int Companyid { get; set; }
        public List<int> Roles { get; set; }
    }

    class SeedPriority : PriorityMaster
    {
        public string Color { get; set; }
    }

    class Seed
    {
        public List<Compnanylist> Companies { get; set; }
        public List<DesignationList> Designations { get; set; }
        public List<Userloginrole> Roles { get; set; }
        public List<SeedUser> Users { get; set; }
        public List<SeedPriority> Priorities { get; set; }
        public List<TaskSubjectMaster> Subjects { get; set; }
    }

    class UserNotification
    {
        public int Uid;
        public Notification Note;
    }

    class Store
    {
        static readonly string[] StatusNames = { "Processing", "Completed", "Pending" };
        const string OwnReplyColor = "#DCF3FB", OtherReplyColor = "#FFFFFF";

        readonly Seed seed;
        readonly string address;
        readonly List<Taskmaster> tasks = new List<Taskmaster>();
        readonly List<Taskattachment> attachments = new List<Taskattachment>();
        readonly List<Taskforword> forwards = new List<Taskforword>();
        readonly List<UserNotification> notifications = new List<UserNotification>();
        readonly List<Taskremarklist> replies = new List<Taskremarklist>();
        readonly List<GroupTbl> groups = new List<GroupTbl>();
        readonly List<Groupmemberlist> members = new List<Groupmemberlist>();
        readonly List<byte[]> files = new List<byte[]>();
        int nextId = 1;

        public Store(string seedJson, string address)
        {
            seed = JsonConvert.DeserializeObject<Seed>(seedJson);
            this.address = address;
        }

        public byte[] File(int id)
        {
            lock (this) return id >= 0 && id < files.Count ? files[id] : null;
        }

        public object Answer(string endpoint, string body)
        {
            lock (this)
            {
                try
                {
                    return Dispatch(endpoint, body) ?? Refuse("Unknown endpoint " + endpoint);
                }
                catch (JsonException e)
                {
                    return Refuse("Bad request: " + e.Message);
                }
                catch (FormatException e)
                {
                    return Refuse("Bad request: " + e.Message);
                }
            }
        }

        static object Refuse(string why) => new { response = "failed", message = why };

        static T Read<T>(string body) => JsonConvert.DeserializeObject<T>(body) ?? throw new JsonSerializationException("empty body");

        object Dispatch(string endpoint, string body)
        {
            switch (endpoint)
            {
                case "Login_API": return Login(Read<Loginuser>(body));
                case "Login_Role_API": return Roles(Read<Loginuser>(body));
                case "Master_API_List":
                    return new getMasterDetails { response = "success", PriorityMaster = seed.Priorities.Select(p => new PriorityMaster { Priorityid = p.Priorityid, Priorityname = p.Priorityname }).ToList(), TaskSubjectMaster = seed.Subjects };
                case "Dashboard_API_List": return Dashboard(Read<Loginuser>(body));
                case "Notification_API_Read": return ReadNotifications(Read<Loginuser>(body));
                case "Task_API_Create": return CreateTask(Read<Taskmaster>(body));
                case "Task_API_Edit": return EditTask(Read<Taskmaster>(body));
                case "Task_API_List": return TaskList(Read<Loginuser>(body));
                case "Task_API_View": return ViewTask(Read<Loginuser>(body));
                case "Task_API_Replymember": return ReplyMembers(Read<Loginuser>(body));
                case "Task_API_Replyremark_create": return CreateReply(Read<Taskworkflowremark>(body));
                case "Task_API_Replyremark_view": return ViewReplies(Read<Loginuser>(body));
                case "TaskAttachment_API_Create": return CreateAttachment(Read<Taskattachment>(body));
                case "TaskAttachment_API_Delete": return DeleteAttachment(Read<Taskattachment>(body));
                case "Task_API_Assignto_master":
                    {
                        var request = Read<Loginuser>(body);
                        return new getDesgnationList { response = "success", DesignationList = seed.Designations, Compnanylist = seed.Companies, Grouplist = CompanyGroups(request.Companyid).Select(g => new Grouplist { GroupId = (int)g.GroupId, GroupName = g.GroupName }).ToList() };
                    }
                case "Task_API_Assignto_member": return AssignMembers(Read<Loginuser>(body));
                case "Task_API_Assignto_create": return Forward(Read<Taskforword>(body));
                case "GroupMaster_API_List": return Groups(Read<GroupTbl>(body).Companyid, null);
                case "GroupMaster_API_Create": return CreateGroup(Read<GroupTbl>(body));
                case "GroupMaster_API_Update": return RenameGroup(Read<GroupTbl>(body));
                case "GroupMaster_API_view": return ViewGroup(Read<GroupTbl>(body).GroupId, null);
                case "GroupMaster_API_memberdelete": return RemoveMember(Read<GroupTbl>(body));
                case "GroupMaster_API_Delete": return DeleteGroup(Read<GroupTbl>(body));
                case "GroupMaster_API_Assignto_create": return AddMember(Read<GroupTbl>(body));
                default: return null;
            }
        }

        SeedUser User(int uid) => seed.Users.FirstOrDefault(u => u.Uid == uid);
        string UserName(int uid) => User(uid)?.Name;
        string CompanyName(int companyid) => seed.Companies.FirstOrDefault(c => c.Companyid == companyid)?.Companyname;
        SeedPriority Priority(int id) => seed.Priorities.FirstOrDefault(p => p.Priorityid == id);
        string SubjectName(int tsid) => seed.Subjects.FirstOrDefault(s => s.Tsid == tsid)?.Tasksubjectname;
        Taskmaster Task(int tid) => tasks.FirstOrDefault(t => t.Tid == tid);

        object Login(Loginuser request)
        {
            var user = seed.Users.FirstOrDefault(u => u.Ssoid == request.Ssoid);
            if (user == null || user.Password != request.Password)
                return new GetLoginMaster { response = "failed", message = "Invalid user id or password" };
            return new GetLoginMaster
            {
                response = "success",
                userlogin = new List<Userloginnew> { new Userloginnew { Uid = user.Uid, Companyid = user.Companyid, Name = user.Name, Ssoid = user.Ssoid, Companyname = CompanyName(user.Companyid) } }
            };
        }

        object Roles(Loginuser request)
        {
            var user = User(request.Uid);
            if (user == null)
                return Refuse("Unknown user");
            return new getUserloginrole { response = "success", userloginrole = seed.Roles.Where(r => user.Roles.Contains(r.Lrid)).ToList() };
        }

        /// <summary>"Created": the tasks the user created; anything else ("All"): created by or forwarded to the user.</summary>
        IEnumerable<Taskmaster> TasksOf(int uid, string type) =>
            tasks.Where(t => t.Uid == uid || (type != "Created" && forwards.Any(f => f.Tid == t.Tid && f.Fuid == uid)));

        object Dashboard(Loginuser request)
        {
            DateTime today = DateTime.Today;
            DateTime from = request.Name == "This Week" ? today.AddDays(-(((int)today.DayOfWeek + 6) % 7)) : new DateTime(today.Year, today.Month, 1);
            var mine = TasksOf(request.Uid, request.Ssoid).Where(t => t.Createdate >= from).ToList();
            int Count(int status, int priority) => mine.Count(t => (status < 0 || t.Iscompleted == status) && (priority == 0 || t.Priorityid == priority));
            return new getDashboard
            {
                response = "success",
                Dashboard = new Dashboardwm
                {
                    TaskTotal = Count(-1, 0), TaskTotalH = Count(-1, 1), TaskTotalN = Count(-1, 2), TaskTotalL = Count(-1, 3),
                    TaskProcess = Count(0, 0), TaskProcessH = Count(0, 1), TaskProcessN = Count(0, 2), TaskProcessL = Count(0, 3),
                    TaskCompleted = Count(1, 0), TaskCompletedH = Count(1, 1), TaskCompletedN = Count(1, 2), TaskCompletedL = Count(1, 3),
                    TaskPending = Count(2, 0), TaskPendingH = Count(2, 1), TaskPendingN = Count(2, 2), TaskPendingL = Count(2, 3)
                },
                Notification = notifications.Where(n => n.Uid == request.Uid).Select(n => n.Note).OrderByDescending(n => n.Notiid).ToList()
            };
        }

        object ReadNotifications(Loginuser request)
        {
            var mine = notifications.Where(n => n.Uid == request.Uid && n.Note.Isread == 0).ToList();
            mine.ForEach(n => n.Note.Isread = 1);
            return new { response = "success", message = mine.Count + " notifications read" };
        }

        object CreateTask(Taskmaster task)
        {
            if (User(task.Uid) == null)
                return Refuse("Unknown user");
            task.Tid = nextId++;
            task.Createdate = task.Lastupdatedate = DateTime.Now;
            task.Completiondate = task.Createdate.AddDays(task.Durationindays);
            tasks.Add(task);
            return new getTaskMaster { response = "success", message = "Task created", Taskmaster = task };
        }

        object EditTask(Taskmaster changed)
        {
            var task = Task(changed.Tid);
            if (task == null)
                return Refuse("Unknown task " + changed.Tid);
            task.Title = changed.Title;
            task.Tsid = changed.Tsid;
            task.Priorityid = changed.Priorityid;
            task.Durationindays = changed.Durationindays;
            task.Description = changed.Description;
            task.Iscompleted = changed.Iscompleted;
            task.Lastupdatedate = DateTime.Now;
            task.Completiondate = task.Createdate.AddDays(task.Durationindays);
            return new getTaskMaster { response = "success", message = "Task updated", Taskmaster = task };
        }

        object TaskList(Loginuser request)
        {
            var rows = TasksOf(request.Uid, request.Ssoid)
                .Where(t => request.City == "0" || t.Priorityid.ToString() == request.City)
                .Where(t => request.Fathersname == "4" || t.Iscompleted.ToString() == request.Fathersname)
                .Where(t => t.Createdate.Date >= request.Createdate.Date && t.Createdate.Date <= request.Lastupdatedate.Date)
                .Select(t =>
                {
                    int unread = replies.Count(r => r.Tid == t.Tid && r.Ruid == request.Uid && r.Isread == 0);
                    return new TaskMasterList
                    {
                        Tid = t.Tid, Createdby = UserName(t.Uid), Tasksubjectname = SubjectName(t.Tsid), Title = t.Title,
                        Priorityname = Priority(t.Priorityid)?.Priorityname, Createdate = t.Createdate, Durationindays = t.Durationindays,
                        Completiondate = t.Completiondate, Description = t.Description, TStatus = StatusNames[t.Iscompleted],
                        pcolor = Priority(t.Priorityid)?.Color, unread = unread, sflag = unread > 0
                    };
                }).ToList();
            return new getTaskMasterList { response = "success", TaskMasterList = rows };
        }

        object ViewTask(Loginuser request)
        {
            var t = Task(request.Companyid);
            if (t == null)
                return Refuse("Unknown task " + request.Companyid);
            return new getTaskSinglefull
            {
                response = "success",
                TaskSinglefull = new List<TaskSinglefull>
                {
                    new TaskSinglefull
                    {
                        Tid = t.Tid, Tsid = t.Tsid, Tasksubjectname = SubjectName(t.Tsid), pcolor = Priority(t.Priorityid)?.Color, Uid = t.Uid,
                        Createdby = UserName(t.Uid), Durationindays = t.Durationindays, Priorityid = t.Priorityid, Priorityname = Priority(t.Priorityid)?.Priorityname,
                        Description = t.Description, Title = t.Title, Completiondate = t.Completiondate, Createdate = t.Createdate,
                        Lastupdatedate = t.Lastupdatedate, Iscompleted = t.Iscompleted, TStatus = StatusNames[t.Iscompleted]
                    }
                },
                Taskattachment = attachments.Where(a => a.Tid == t.Tid).Select((a, i) => new BizBillingApp.Model.Taskattachment
                {
                    rowno = i + 1, Taid = a.Taid, Tid = a.Tid, Filename = a.Filename, Attachment = a.Attachment, Createdate = a.Createdate, Lastupdatedate = a.Lastupdatedate
                }).ToList(),
                Assigntolist = forwards.Where(f => f.Tid == t.Tid).Select((f, i) => new Taskassigntolist
                {
                    rowno = i + 1, Tid = f.Tid, Uid = f.Fuid, Name = UserName(f.Fuid), Companyname = CompanyName(User(f.Fuid).Companyid)
                }).ToList()
            };
        }

        object ReplyMembers(Loginuser request)
        {
            var t = Task(request.Companyid);
            if (t == null)
                return Refuse("Unknown task " + request.Companyid);
            var uids = new[] { t.Uid }.Concat(forwards.Where(f => f.Tid == t.Tid).Select(f => f.Fuid)).Distinct().Where(uid => uid != request.Uid);
            return new getReplyuserlist { response = "success", replyuserlist = uids.Select(uid => new Replyuserlist { uid = uid, Name = UserName(uid) }).ToList() };
        }

        /// <summary>Keeps the bytes of an attachment and gives back the address where they are served.</summary>
        string Keep(string base64, string filename)
        {
            files.Add(Convert.FromBase64String(base64));
            return address + "/files/" + (files.Count - 1) + "/" + Uri.EscapeDataString(filename ?? "file");
        }

        object CreateReply(Taskworkflowremark reply)
        {
            if (Task(reply.Tid) == null)
                return Refuse("Unknown task " + reply.Tid);
            if (User(reply.Ruid) == null)
                return Refuse("Unknown receiver");
            bool isAttachment = reply.Isattachment == 1;
            if (isAttachment ? string.IsNullOrEmpty(reply.Attachment) : string.IsNullOrEmpty(reply.Remark))
                return Refuse(isAttachment ? "Attachment required" : "Reply text required");
            replies.Add(new Taskremarklist
            {
                Twrid = nextId++, Tid = reply.Tid, Suid = reply.Suid, Ruid = reply.Ruid, Remark = reply.Remark, Filename = reply.Filename,
                Attachment = isAttachment ? Keep(reply.Attachment, reply.Filename) : "", Istext = reply.Istext == 1, Isattachment = isAttachment,
                Createdate = DateTime.Now
            });
            var answer = Replies(reply.Suid, reply.Tid, false);
            answer.message = isAttachment ? "Attachment sent" : "Reply sent";
            return answer;
        }

        object ViewReplies(Loginuser request)
        {
            if (Task(request.Companyid) == null)
                return Refuse("Unknown task " + request.Companyid);
            var answer = Replies(request.Uid, request.Companyid, request.Mobile == 1);
            replies.Where(r => r.Tid == request.Companyid && r.Ruid == request.Uid).ToList().ForEach(r => r.Isread = 1);
            return answer;
        }

        getTaskremarklist Replies(int uid, int tid, bool all) => new getTaskremarklist
        {
            response = "success",
            taskremarklist = replies.Where(r => r.Tid == tid && (all || r.Suid == uid || r.Ruid == uid)).Select(r => new Taskremarklist
            {
                Twrid = r.Twrid, Tid = r.Tid, Suid = r.Suid, Sname = UserName(r.Suid), Ruid = r.Ruid, Rname = UserName(r.Ruid), Remark = r.Remark,
                Attachment = r.Attachment, Filename = r.Filename, Istext = r.Istext, Isattachment = r.Isattachment, Isread = r.Isread,
                Createdate = r.Createdate, pcolor = r.Suid == uid ? OwnReplyColor : OtherReplyColor
            }).ToList()
        };

        getTaskAttachment Attachments(int tid, string message) => new getTaskAttachment
        {
            response = "success",
            message = message,
            Taskattachment = attachments.Where(a => a.Tid == tid).Select((a, i) => new TaskattachmentList
            {
                rowno = i + 1, Taid = a.Taid, Tid = a.Tid, Filename = a.Filename, Attachment = a.Attachment, Createdate = a.Createdate, Lastupdatedate = a.Lastupdatedate
            }).ToList()
        };

        object CreateAttachment(Taskattachment attachment)
        {
            if (Task(attachment.Tid) == null)
                return Refuse("Unknown task " + attachment.Tid);
            if (string.IsNullOrEmpty(attachment.Attachment))
                return Refuse("Attachment required");
            attachment.Taid = nextId++;
            attachment.Attachment = Keep(attachment.Attachment, attachment.Filename);
            attachment.Createdate = attachment.Lastupdatedate = DateTime.Now;
            attachments.Add(attachment);
            return Attachments(attachment.Tid, "File uploaded");
        }

        object DeleteAttachment(Taskattachment request)
        {
            if (attachments.RemoveAll(a => a.Taid == request.Taid && a.Tid == request.Tid) == 0)
                return Refuse("Unknown attachment " + request.Taid);
            return Attachments(request.Tid, "File deleted");
        }

        object AssignMembers(Loginuser request)
        {
            Func<SeedUser, bool> chosen;
            switch (request.Name)
            {
                case "designation": chosen = u => u.Designationid == request.Companyid; break;
                case "Company": chosen = u => u.Companyid == request.Companyid; break;
                case "Group": chosen = u => members.Any(m => m.GroupId == request.Companyid && m.Uid == u.Uid); break;
                default: return Refuse("Unknown list " + request.Name);
            }
            return new getAssigntolist
            {
                response = "success",
                Assigntolist = seed.Users.Where(chosen).Select(u => new Assigntolist
                {
                    Uid = u.Uid, Name = u.Name, Designationid = u.Designationid, Companyid = u.Companyid, Companyname = CompanyName(u.Companyid),
                    Designationname = seed.Designations.FirstOrDefault(d => d.Designationid == u.Designationid)?.Designationname
                }).ToList()
            };
        }

        object Forward(Taskforword forward)
        {
            var task = Task(forward.Tid);
            if (task == null)
                return Refuse("Unknown task " + forward.Tid);
            if (User(forward.Fuid) == null)
                return Refuse("Unknown user " + forward.Fuid);
            if (!forwards.Any(f => f.Tid == forward.Tid && f.Fuid == forward.Fuid))
            {
                forward.Twfid = nextId++;
                forwards.Add(forward);
                notifications.Add(new UserNotification
                {
                    Uid = forward.Fuid,
                    Note = new Notification { Notiid = nextId++, CompId = User(forward.Fuid).Companyid, MsgTitle = "Task: " + task.Title, MsgText = UserName(forward.Cuid) + " assigned you this task. " + forward.Remark, Updatedt = DateTime.Now }
                });
            }
            return new getTaskflowmaster
            {
                response = "success",
                message = "Task assigned",
                Taskflowmaster = forwards.Where(f => f.Tid == forward.Tid).Select(f => new Taskflowmaster { Twfid = (int)f.Twfid, Tid = f.Tid, Uid = f.Fuid, Name = UserName(f.Fuid) }).ToList()
            };
        }

        IEnumerable<GroupTbl> CompanyGroups(long companyid) => groups.Where(g => g.Companyid == companyid);

        getGroupTbl Groups(long companyid, string message) => new getGroupTbl { response = "success", message = message, GroupTbl = CompanyGroups(companyid).ToList() };

        GroupTbl Group(long groupId) => groups.FirstOrDefault(g => g.GroupId == groupId);

        object CreateGroup(GroupTbl group)
        {
            if (string.IsNullOrWhiteSpace(group.GroupName))
                return Refuse("Group name required");
            group.GroupId = nextId++;
            group.Createdt = group.Updatedt = DateTime.Now;
            groups.Add(group);
            return Groups(group.Companyid, "Group created");
        }

        object RenameGroup(GroupTbl changed)
        {
            var group = Group(changed.GroupId);
            if (group == null)
                return Refuse("Unknown group " + changed.GroupId);
            if (string.IsNullOrWhiteSpace(changed.GroupName))
                return Refuse("Group name required");
            group.GroupName = changed.GroupName;
            group.Updatedt = DateTime.Now;
            return Groups(group.Companyid, "Group updated");
        }

        object ViewGroup(long groupId, string message)
        {
            var group = Group(groupId);
            if (group == null)
                return Refuse("Unknown group " + groupId);
            return new getGroupViewTable
            {
                response = "success",
                message = message,
                GroupTbl = new List<GroupTbl> { group },
                Groupmemberlist = members.Where(m => m.GroupId == groupId).Select(m => new Groupmemberlist
                {
                    Gmid = m.Gmid, GroupId = m.GroupId, Uid = m.Uid, Name = UserName(m.Uid), Companyid = User(m.Uid).Companyid, Companyname = CompanyName(User(m.Uid).Companyid)
                }).ToList()
            };
        }

        object RemoveMember(GroupTbl request)
        {
            members.RemoveAll(m => m.GroupId == request.GroupId && m.Uid == request.Uid);
            return ViewGroup(request.GroupId, "Member removed");
        }

        object DeleteGroup(GroupTbl request)
        {
            var group = Group(request.GroupId);
            if (group == null)
                return Refuse("Unknown group " + request.GroupId);
            groups.Remove(group);
            members.RemoveAll(m => m.GroupId == request.GroupId);
            return Groups(group.Companyid, "Group deleted");
        }

        object AddMember(GroupTbl request)
        {
            if (Group(request.GroupId) == null)
                return Refuse("Unknown group " + request.GroupId);
            if (User(request.Uid) == null)
                return Refuse("Unknown user " + request.Uid);
            if (!members.Any(m => m.GroupId == request.GroupId && m.Uid == request.Uid))
                members.Add(new Groupmemberlist { Gmid = nextId++, GroupId = (int)request.GroupId, Uid = request.Uid });
            return ViewGroup(request.GroupId, "Member added");
        }
    }
}
