/*
 * Plain record of an integer ID, two text fields and a nullable status.
 */
namespace DaldaZa.Models
{
    public class CancelarNewCita
    {        
        public int UniqueID { get; set; }
        public string PacienteCodigo { get; set; }
        public string Subject { get; set; }
        public int? Status { get; set; }
    }
}
