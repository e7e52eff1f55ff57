/*
 * Plain data holder: two nullable integer IDs plus one string, without behaviour.
 */
using System;

namespace DaldaZa.Classes
{
    public class CancelarCita
    {
        public Nullable<int> uniqueID { get; set; }
        public Nullable<int> userID { get; set; }
        public string usuarioModificador { get; set; }
    }
}
