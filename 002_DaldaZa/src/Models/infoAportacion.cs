/*
 * Plain record of a nullable deduction percentage, an employee code and two text fields.
 */
namespace DaldaZa.Models
{
    public class infoAportacion
    {
        public decimal? Porcentaje_Deduc_Planilla { get; set; }
        public int Codigo_Empleado { get; set; }
        public string Nombre { get; set; }
        public string Existe { get; set; }
    }
}
