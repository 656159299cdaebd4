/*
 * Holds a code, a name and a flag for showing it in other expense.
 */
using System;

namespace TorroTec.Models
{
    public class JV
    {
        public string JVCode { get; set; }
        public string JVName { get; set; }
        public bool IsShowInOtherExpense { get; set; }
    }
}
