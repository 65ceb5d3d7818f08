/*
 * Holds app-wide static state that callers read and write directly: current company and user ids,
 * references to shared Xamarin.Forms controls, and lookup lists. Each field has a single copy for
 * the whole process, so a value set by one caller is what every other caller sees until it is
 * overwritten.
 */
using BizBilling.Web.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BizBillingApp.Utils
{
    public class Variable
    {
        public static int CompId;
        public static string Userid;
        public static string LRid;
        public static string LRName;
        /// <summary>
        /// Each holds whichever control was last assigned. It stays null until set and keeps that
        /// control referenced afterwards.
        /// </summary>
        public static ListView groupListView;
        public static ListView groupmemberListView;
        public static ListView itemListView;
        public static ListView unitListView;
        public static ListView taxListView;
        public static ListView CustomerListView;
        public static ListView EstimateListView;
        public static ListView comItemListView;
        public static ListView challanItemListView;
        /// <summary>
        /// These lists are created when the class is initialized, so they start empty rather than
        /// null unless reassigned.
        /// </summary>
        public static List<TaskSubjectMaster> TaskSubjectList = new List<TaskSubjectMaster>();
        public static List<PriorityMaster> priorityMaster = new List<PriorityMaster>();
        public static List<string> priorityNameList = new List<string>();
        public static List<int> priorityIDList = new List<int>();
        public static List<string> tsNameList = new List<string>();
        public static List<int> tsIDList = new List<int>();
        public static List<string> gsttypeList = new List<string>();
        public static List<int> gstidList = new List<int>();
        public static List<string> unitNameList = new List<string>();
        public static List<string> unitIdList = new List<string>();
        public static List<string> taxNameList = new List<string>();
        public static List<string> taxIdList = new List<string>();
        public static List<string> stateList = new List<string>();
        /// <summary>
        /// Three Label references declared together; each stays null until assigned.
        /// </summary>
        public static Label subTotal, total, roundoff;       

    }
}
