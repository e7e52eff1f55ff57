/*
 * Identifies a payroll by its two code parts, a payroll label and a description.
 */
namespace DaldaZa.Models.RRHH
{
    public class Planillas
    {
        public string PPL_CODTPL { get; set; }
        public string PPL_CODPLA { get; set; }
        public string Planilla { get; set; }
        public string DESCRIPCION { get; set; }
    }
}
