/*
 * The working date is today's local date at midnight, read again on each access.
 */
using System;

namespace PelriNo.Common
{
    public static class AppData
    {
        public static DateTime WorkingDate => DateTime.Today;
    }
}
