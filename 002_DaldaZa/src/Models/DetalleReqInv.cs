/*
 * Holds one line of text fields and nullable double quantities and amounts, and builds labelled
 * display strings, each ending in a space, for seven of its fields. The other amounts, such as the
 * valor and entregado ones, have no display property here.
 */
namespace DaldaZa.Models
{
    public class DetalleReqInv
    {
        public string req_correlativo { get; set; }
        public string codigo { get; set; }
        public string Articulo { get; set; }
        public string UM { get; set; }
        public double? Cant { get; set; }
        public double? entergado { get; set; }
        public double? LPSsolicitado { get; set; }
        public double? DLLsolicitado { get; set; }
        public double? LPSvalor { get; set; }
        public double? DLLvalor { get; set; }
        public double? LPSentregado { get; set; }
        public double? DLLentregado { get; set; }
        public string seccion { get; set; }
        public string Cta { get; set; }
        public string Auxiliar { get; set; }

        public string CodigoR {
            get
            {
                return string.Format("Codígo: {0} ", codigo);
            }
        }
        public string ArticuloR
        {
            get
            {
                return string.Format("Articulo: {0} ",Articulo);
            }
        }
        public string UMR
        {
            get
            {
                return string.Format("UM: {0} ", UM);
            }
        }
        public string CantR
        {
            get
            {
                // Plain "{0}" keeps the double's own text: 3 prints "Cantidad: 3 ", 2.5 prints
                // "Cantidad: 2.5 ", and null leaves the value blank.
                return string.Format("Cantidad: {0} ", Cant);
            }
        }
        public string LpsSoli
        {
            get
            {
                // With "N", 2500 gives "L 2,500.00 " under comma grouping; DllSoli does the same
                // with a "$" prefix.
                return string.Format("L {0:N} ", LPSsolicitado);
            }
        }
        public string DllSoli
        {
            get
            {
                return string.Format("$ {0:N} ", DLLsolicitado);
            }
        }

        public string seccionR
        {
            get
            {
                return string.Format("Sección: {0} ", seccion);
            }
        }

    }
}
