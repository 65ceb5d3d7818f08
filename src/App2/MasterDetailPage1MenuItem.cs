/*
 * Plain data holder for one menu entry: an id, title, icon source and target type.
 */
using System;

namespace App2
{
    public class MasterDetailPage1MenuItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string SourceIcon { get; set; }
        public Type TargetType { get; set; }
    }
}
