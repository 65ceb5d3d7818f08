/*
 * Plain data classes with settable properties and no logic, holding login and task records. The
 * envelope classes pair response and message strings with lists of record types: GetLoginMaster
 * carries Userloginnew records, and getTaskSinglefull carries one task's records, attachments and
 * assignees.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BizBillingApp.Model
{
    public class Userlogin
    {
        public string Userid { get; set; }
        public int CompId { get; set; }
        public string Role { get; set; }
        public string CompName { get; set; }
    }

    /// <summary>
    /// Login record with numeric user and company ids, unlike Userlogin, whose Userid is a string;
    /// GetLoginMaster holds a list of these.
    /// </summary>
    public class Userloginnew
    {
        public int Uid { get; set; }
        public int Companyid { get; set; }
        public string Name { get; set; }
        public string Ssoid { get; set; }
        public string Companyname { get; set; }
    }

    /// <summary>
    /// Envelope for a login result: two strings plus a list of Userloginnew records, which stays
    /// null unless it is set.
    /// </summary>
    public class GetLoginMaster
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<Userloginnew> userlogin { get; set; }
    }

    /// <summary>
    /// Declared without an access modifier, so this class is internal to its assembly, unlike the
    /// public classes beside it.
    /// </summary>
    class Loginuser
    {
        public int Uid { get; set; }
        public string Name { get; set; }
        public string Ssoid { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Lastupdatedate { get; set; }
        public string Fathersname { get; set; }
        public string City { get; set; }
        public int Companyid { get; set; }
        public string Emailid { get; set; }
        public long Mobile { get; set; }
        public string Remark { get; set; }
        public string Password { get; set; }
    }

    public class TaskSinglefull
    {
        public int Tid { get; set; }
        public int Tsid { get; set; }  // Task Subject ID
        public string Tasksubjectname { get; set; }
        public string pcolor { get; set; }
        public int Uid { get; set; }  // user id
        public string Createdby { get; set; }  // user name
        public int Durationindays { get; set; }
        public int Priorityid { get; set; }
        public string Priorityname { get; set; }
        public string Description { get; set; }
        public string Title { get; set; }
        public DateTime Completiondate { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Lastupdatedate { get; set; }
        /// <summary>
        /// Completion is held as an int rather than a bool, alongside a separate TStatus string.
        /// </summary>
        public int Iscompleted { get; set; }
        public string TStatus { get; set; }
    }

    public class Taskattachment
    {
        public int rowno { get; set; }
        public int Taid { get; set; }
        public int Tid { get; set; }
        public string Filename { get; set; }
        public string Attachment { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Lastupdatedate { get; set; }
    }

    public class Taskassigntolist
    {
        public int rowno { get; set; }
        public int Tid { get; set; }
        public int Uid { get; set; }
        public string Name { get; set; }
        public string Companyname { get; set; }
        public DateTime Createdate { get; set; }
    }

    /// <summary>
    /// Envelope for one task: its task records, its attachments and its assignees. Each list stays
    /// null unless it is set.
    /// </summary>
    public class getTaskSinglefull
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<TaskSinglefull> TaskSinglefull { get; set; }
        public List<Taskattachment> Taskattachment { get; set; }
        /// <summary>
        /// Named Assigntolist, not after its element type as the two lists above are.
        /// </summary>
        public List<Taskassigntolist> Assigntolist { get; set; }
    }
}
