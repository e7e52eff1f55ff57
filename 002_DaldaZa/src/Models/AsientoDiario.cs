/*
 * Holds one row of text and nullable amounts and builds labelled display strings from them, each
 * ending in a space.
 */
namespace DaldaZa.Models
{
    public class AsientoDiario
    {
        public string Año { get; set; }
        public string Mes { get; set; }
        public string Partida { get; set; }
        public string Fecha { get; set; }
        public decimal? Tasa { get; set; }
        public string Moneda { get; set; }
        public decimal? Debe { get; set; }
        public decimal? Haber { get; set; }
        public string Descripcion { get; set; }
        public string Estado { get; set; }
        public string Seccion { get; set; }
        public string sec_nombre { get; set; }
        public string tem_codigo { get; set; }

        public string anioAD
        {
            get
            {
                return string.Format("Año: {0} ", Año);
            }
        }
        public string mesAD
        {
            get
            {
                return string.Format("Mes: {0} ", Mes);
            }
        }
        public string partidaAD
        {
            get
            {
                return string.Format("Partida: {0} ", Partida);
            }
        }
        public string fechaAD
        {
            get
            {
                // Fecha is a string, which takes no format, so ":d" is ignored and the text
                // appears exactly as stored.
                return string.Format("Fecha: {0:d} ", Fecha);
            }
        }
        public string debeAD
        {
            get
            {
                // Moneda is also a string, so ":N" formats only Debe: Moneda "L" with Debe 1500
                // gives "Debe: L 1,500.00 " under comma grouping, and a null Debe leaves the
                // amount blank.
                return string.Format("Debe: {0:N} {1:N} ",Moneda,Debe);
            }
        }
        public string haberAD
        {
            get
            {
                // Same layout as debeAD, taking the amount from Haber.
                return string.Format("Haber: {0:N} {1:N} ", Moneda, Haber);
            }
        }
    }
}
