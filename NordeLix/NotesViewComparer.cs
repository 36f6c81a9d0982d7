/*
 * Sorts NotesView objects by Name and uses Created only to break ties.
 */
using System.Collections.Generic;
using Domino;

namespace NordeLix
{
    public class NotesViewComparer : IComparer<NotesView>
    {
        public int Compare(NotesView x, NotesView y)
        {
            int result = x.Name.CompareTo(y.Name);
            if (result == 0)
            {
                // Views whose names compare equal fall back to creation time, so the earlier one
                // sorts first.
                return ((System.DateTime)x.Created).CompareTo((System.DateTime)y.Created);
            }
            else
            {
                return result;
            }
        }
    }
}
