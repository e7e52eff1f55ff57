/*
 * Wraps a single nullable date with no behaviour of its own.
 */
using System;

namespace DaldaZa.Models
{
    public class DetalleVacaciones
    {
        public DateTime? fecha { get; set; }
    }
}
