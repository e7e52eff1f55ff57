/*
 * Pairs a nullable id_notificacion with a username string; no behaviour.
 */
using System;

namespace DaldaZa.Classes
{
    public class CancelarNotify
    {
        public Nullable<int> id_notificacion { get; set; }
        public string username { get; set; }
    }
}
