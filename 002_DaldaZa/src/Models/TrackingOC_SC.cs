/*
 * Tracks one SC and OC pair with an order description, supplier, unit, and nullable ordered and
 * received amounts.
 */
namespace DaldaZa.Models
{
    public class TrackingOC_SC
    {
        public string SC { get; set; }
        public string SC1 { get; set; }
        public string OC { get; set; }
        public string ord_descripcion { get; set; }
        public string Proveedor { get; set; }
        public string Unidad { get; set; }
        public decimal? VPedido { get; set; }
        public decimal? Vrecibido { get; set; }
    }
}
