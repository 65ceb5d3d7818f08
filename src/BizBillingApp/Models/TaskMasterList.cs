/*
 * Data classes for a task list: TaskMasterList holds one task's summary fields, and
 * getTaskMasterList wraps a list of them with response and message strings.
 */
using System;
using System.Collections.Generic;

namespace BizBillingApp.Models
{
   public class TaskMasterList
    {
        public int Tid { get; set; }
        public string Createdby { get; set; }
        public string Tasksubjectname { get; set; }
        public string Title { get; set; }
        public string Priorityname { get; set; }
        public DateTime Createdate { get; set; }
        public int Durationindays { get; set; }
        public DateTime Completiondate { get; set; }
        public string Description { get; set; }
        public string TStatus { get; set; }
        public string pcolor { get; set; }
        /// <summary>
        /// Fields not present in TaskSinglefull; nothing here sets them, so they start as false and
        /// 0.
        /// </summary>
        public bool sflag { get; set; }
        public int unread { get; set; }
    }

    public class getTaskMasterList
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<TaskMasterList> TaskMasterList { get; set; }
    }
}
