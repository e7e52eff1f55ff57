/*
 * Pairs a numeric salon code with its name.
 */
namespace DaldaZa.Models
{
    public class Salones
    {
        public int CodigoSalon { set; get; }
        public string Nombresalon { set; get; }
    }
}
