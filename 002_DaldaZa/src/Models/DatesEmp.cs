/*
 * Wraps a single nullable date; no behaviour.
 */
using System;

namespace DaldaZa.Models
{
    public class DatesEmp
    {
        public DateTime? SelectedDatesEmp { get; set; }
    }
}
