/*
 * Holds one detail line: code, name, description, nullable dpr_debe and dpr_haber amounts, and a
 * currency. Read-only label properties format those values for display. Each label is rebuilt on
 * every read, so changing a field changes its label at once.
 */
using System;

namespace DaldaZa.Classes
{
    public class DetalleAD
    {
        public string nom_codigo { get; set; }
        public string nom_nombre { get; set; }
        public string dpr_descripcion { get; set; }
        public Nullable<decimal> dpr_debe { get; set; }
        public Nullable<decimal> dpr_haber { get; set; }
        public string nom_moneda { get; set; }
        public string Nombre
        {
            get
            {
                return string.Format("Nombre: {0} ", this.nom_nombre);
            }
        }
        public string Descripcion
        {
            get
            {
                return string.Format("Descrpción: {0} ", this.dpr_descripcion);
            }
        }
        public string Debe
        {
            get
            {
                // {1:N} formats with two decimals in the current culture, so 1234.5 reads as
                // "1,234.50" under en-US. A null amount formats as an empty string.
                return string.Format("Debe: {0} {1:N} ", this.nom_moneda, this.dpr_debe);
            }
        }
        public string haber
        {
            get
            {
                return string.Format("Haber: {0} {1:N} ", this.nom_moneda, this.dpr_haber);
            }
        }
    }
}
