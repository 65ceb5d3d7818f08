/*
 * Plain data classes that Newtonsoft.Json fills from, or writes to, the web API's JSON bodies;
 * none of them holds logic. The get-prefixed classes and SaveMaster wrap a reply as response and
 * message strings beside a payload, and the other classes are the rows inside those payloads.
 * RolePage, for instance, posts a Loginuser, deserializes the reply into getUserloginrole, then
 * reads each userloginrole entry's Lrid and rolename in order. Property names act as the JSON
 * keys, so a renamed property is skipped on deserialization instead of raising an error.
 */
using System;
using System.Collections.Generic;

namespace BizBilling.Web.Models
{
    /// <summary>
    /// One user row that carries designation and company names alongside their ids, so one list is
    /// enough to show them.
    /// </summary>
    public class Assigntolist
    {
        public int Uid { get; set; }
        public string Name { get; set; }
        public int Designationid { get; set; }
        public string Designationname { get; set; }
        public int Companyid { get; set; }
        public string Companyname { get; set; }
        /// <summary>
        /// A reply that omits isCk leaves it false, because unset bool properties keep their
        /// default.
        /// </summary>
        public bool isCk { get; set; }
    }

    /// <summary>
    /// If the JSON has no Assigntolist key, the list stays null rather than empty, so code must
    /// check it before iterating.
    /// </summary>
    public class getAssigntolist
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<Assigntolist> Assigntolist { get; set; }
    }


    public class Last5Invoice
    {
        public int BillId { get; set; }
        /// <summary>
        /// BillDate is a non-nullable DateTime: a missing key leaves DateTime.MinValue, and a JSON
        /// null for it makes Newtonsoft throw instead of assigning.
        /// </summary>
        public DateTime BillDate { get; set; }
        public string BillNo { get; set; }
        public string BilltoName { get; set; }
        /// <summary>
        /// Row amounts here and in Last5Receive are double, while the Dashboard totals are decimal,
        /// and C# needs an explicit cast to mix the two.
        /// </summary>
        public double FinalBillAmount { get; set; }
    }

    public class Last5Receive
    {
        public int RecId { get; set; }
        public DateTime RecDate { get; set; }
        public string CustName { get; set; }
        public double Amount { get; set; }
        public string RecMode { get; set; }
    }

    public class SalesGraph
    {
        /// <summary>
        /// Month is a string, not a date, so sorting these points by it compares text rather than
        /// calendar order.
        /// </summary>
        public string Month { get; set; }
        public int TotalCount { get; set; }
        public double TotalBill { get; set; }
    }

    /// <summary>
    /// Summary counts and decimal totals, with three row lists beside them, each of which is null
    /// when its key is absent.
    /// </summary>
    public class Dashboard
    {
        public int TotalInvoice { get; set; }
        public int TotalCustomer { get; set; }
        public int TotalItems { get; set; }
        public decimal TotalSales { get; set; }
        public decimal TotalReceive { get; set; }
        public decimal TotalDue { get; set; }
        public decimal TotalAdcance { get; set; }
        public string state { get; set; }
        public List<Last5Invoice> Last5Invoice { get; set; }
        public List<Last5Receive> Last5Receive { get; set; }
        public List<SalesGraph> SalesGraph { get; set; }
    }

    public class Notification
    {
        public int Notiid { get; set; }
        public int CompId { get; set; }
        public string MsgTitle { get; set; }
        public string MsgText { get; set; }
        /// <summary>
        /// Isread is an int here and in both remark classes, while Istext and Isattachment are bool
        /// in Taskremarklist but int in Taskworkflowremark, so each type has to match what its own
        /// endpoint sends.
        /// </summary>
        public int Isread { get; set; }
        public DateTime Updatedt { get; set; }
    }
    /// <summary>
    /// Sixteen counters in four groups (Total, Process, Completed and Pending), each with an
    /// unsuffixed field plus H, N and L variants; nothing here makes any of them add up to another.
    /// </summary>
    public class Dashboardwm
    {
        public int TaskTotal { get; set; }
        public int TaskTotalH { get; set; }
        public int TaskTotalN { get; set; }
        public int TaskTotalL { get; set; }
        public int TaskProcess { get; set; }
        public int TaskProcessH { get; set; }
        public int TaskProcessN { get; set; }
        public int TaskProcessL { get; set; }
        public int TaskCompleted { get; set; }
        public int TaskCompletedH { get; set; }
        public int TaskCompletedN { get; set; }
        public int TaskCompletedL { get; set; }
        public int TaskPending { get; set; }
        public int TaskPendingH { get; set; }
        public int TaskPendingN { get; set; }
        public int TaskPendingL { get; set; }
    }



    public class getDashboard
    {
        public string response { get; set; }
        public string message { get; set; }
        /// <summary>
        /// This property is typed Dashboardwm, not the Dashboard class, so the JSON under this key
        /// fills the task counters.
        /// </summary>
        public Dashboardwm Dashboard { get; set; }
        public List<Notification> Notification { get; set; }
    }


    public class DesignationList
    {
        public int Designationid { get; set; }
        public string Designationname { get; set; }
    }
    public class Compnanylist
    {
        public int Companyid { get; set; }
        public string Companyname { get; set; }
    }

    public class Grouplist
    {
        public int GroupId { get; set; }
        public string GroupName { get; set; }
    }


    public class getDesgnationList
    {
        public string response { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Three separate lists arrive in one reply, and each one can be null on its own.
        /// </summary>
        public List<DesignationList> DesignationList { get; set; }
        public List<Compnanylist> Compnanylist { get; set; }
        public List<Grouplist> Grouplist { get; set; }
    }



    public class GroupTbl
    {
        /// <summary>
        /// GroupId and Companyid are long here, but Grouplist and Groupmemberlist hold int ids, so
        /// copying a value across needs an explicit narrowing cast.
        /// </summary>
        public long GroupId { get; set; }
        public long Companyid { get; set; }
        public string GroupName { get; set; }
        public DateTime Createdt { get; set; }
        public DateTime Updatedt { get; set; }
        public int Uid { get; set; }
    }


    public class getGroupTbl
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<GroupTbl> GroupTbl { get; set; }
    }


    public class Groupmemberlist
    {
        public int Gmid { get; set; }
        public int GroupId { get; set; }
        public int Uid { get; set; }
        public string Name { get; set; }
        public int Companyid { get; set; }
        public string Companyname { get; set; }
    }


    public class getGroupViewTable
    {
        public string response { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Members arrive as a flat list beside the groups, not nested inside them, and each one
        /// points back to its group through GroupId.
        /// </summary>
        public List<GroupTbl> GroupTbl { get; set; }
        public List<Groupmemberlist> Groupmemberlist { get; set; }
    }
    public class PriorityMaster
    {
        public int Priorityid { get; set; }
        public string Priorityname { get; set; }
    }

    public class TaskSubjectMaster
    {
        public int Tsid { get; set; }
        public string Tasksubjectname { get; set; }
    }

    /// <summary>
    /// Two lookup lists sent together, keyed by Priorityid and Tsid, the same ids that a Taskmaster
    /// row holds.
    /// </summary>
    public class getMasterDetails
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<PriorityMaster> PriorityMaster { get; set; }
        public List<TaskSubjectMaster> TaskSubjectMaster { get; set; }
    }

    public class Replyuserlist
    {
        public int uid { get; set; }
        public string Name { get; set; }
    }




    public class getReplyuserlist
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<Replyuserlist> replyuserlist { get; set; }
    }




    /// <summary>
    /// The only payload is path, which stays null when the server omits it.
    /// </summary>
    public class SaveMaster
    {
        public string response { get; set; }
        public string message { get; set; }
        public string path { get; set; }
    }

    public class Taskattachment
    {
        public int Taid { get; set; }
        public int Tid { get; set; }
        public string Attachment { get; set; }
        public string Filename { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Lastupdatedate { get; set; }
    }

    /// <summary>
    /// The same fields as Taskattachment plus rowno; getTaskAttachment returns this form.
    /// </summary>
    public class TaskattachmentList
    {
        public int rowno { get; set; }
        public int Taid { get; set; }
        public int Tid { get; set; }
        public string Filename { get; set; }
        public string Attachment { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Lastupdatedate { get; set; }
    }

    public class getTaskAttachment
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<TaskattachmentList> Taskattachment { get; set; }
    }
    public class Taskflowmaster
    {
        public int Twfid { get; set; }
        public int Tid { get; set; }
        public int Uid { get; set; }
        public string Name { get; set; }
    }


    public class getTaskflowmaster
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<Taskflowmaster> Taskflowmaster { get; set; }
    }


    public class Taskforword
    {
        /// <summary>
        /// Twfid is long here but int in Taskflowmaster, so moving a value from this class into
        /// that one needs a cast.
        /// </summary>
        public long Twfid { get; set; }
        public int Tid { get; set; }
        public int Cuid { get; set; }
        public int Fuid { get; set; }
        public string Remark { get; set; }
    }


    public class Taskmaster
    {
        public int Tid { get; set; }
        public int Tsid { get; set; }
        public int Uid { get; set; }
        public int Durationindays { get; set; }
        public int Priorityid { get; set; }
        public string Description { get; set; }
        public int Companyid { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Lastupdatedate { get; set; }
        public int Iscompleted { get; set; }
        /// <summary>
        /// Completiondate cannot be null, so a task without a completion date in the JSON holds
        /// DateTime.MinValue here.
        /// </summary>
        public DateTime Completiondate { get; set; }
        public string Title { get; set; }
    }
    /// <summary>
    /// Unlike the list-based wrappers, this holds a single Taskmaster object, so a JSON array under
    /// that key makes deserialization throw.
    /// </summary>
    public class getTaskMaster
    {
        public string response { get; set; }
        public string message { get; set; }
        public Taskmaster Taskmaster { get; set; }
    }


    /// <summary>
    /// A flattened remark row that keeps both sender and receiver names beside their ids, plus
    /// string display fields, in one record.
    /// </summary>
    public class Taskremarklist
    {
        public int Twrid { get; set; }
        public int Tid { get; set; }
        public int Suid { get; set; }
        public string Sname { get; set; }
        public int Ruid { get; set; }
        public string Rname { get; set; }
        public string Remark { get; set; }
        public string Attachment { get; set; }
        public string Filename { get; set; }
        public bool Istext { get; set; }
        public bool Isattachment { get; set; }
        public int Isread { get; set; }
        public DateTime Createdate { get; set; }
        public string pos { get; set; }
        public string pcolor { get; set; }
        public string lpadding { get; set; }
    }
    public class getTaskremarklist
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<Taskremarklist> taskremarklist { get; set; }
    }

    /// <summary>
    /// The remark shape with ids only and int flags, unlike the bool flags and names in
    /// Taskremarklist.
    /// </summary>
    public class Taskworkflowremark
    {
        public long Twrid { get; set; }
        public int Tid { get; set; }
        public int Suid { get; set; }
        public int Ruid { get; set; }
        public string Remark { get; set; }
        public string Attachment { get; set; }
        public string Filename { get; set; }
        public int Istext { get; set; }
        public int Isattachment { get; set; }
        public int Isread { get; set; }

    }

    public class Userloginrole
    {
        public int Lrid { get; set; }
        public string rolename { get; set; }
    }
    /// <summary>
    /// RolePage deserializes the login-role reply into this type and fills its picker from
    /// userloginrole in list order.
    /// </summary>
    public class getUserloginrole
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<Userloginrole> userloginrole { get; set; }
    }
    
}
