/*
 * Links one vacation date to a permission request through idPermiso.
 */
using System;

namespace DaldaZa.Models
{
    public class Solicitud_Vacaciones_Detalle
    {
        public int Id { get; set; }
        public int idPermiso { get; set; }
        public DateTime? fecha { get; set; }
    }
}
