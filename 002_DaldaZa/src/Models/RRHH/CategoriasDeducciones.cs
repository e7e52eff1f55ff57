/*
 * Holds a deduction category: short code, description, nullable total and currency.
 */
namespace DaldaZa.Models.RRHH
{
    public class CategoriasDeducciones
    {
        public short tdc_codigo { get; set; }
        public string tdc_descripcion { get; set; }
        public decimal? Total { get; set; }
        public string Moneda { get; set; }
    }
}
