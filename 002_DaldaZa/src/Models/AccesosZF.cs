/*
 * Holds an integer ID paired with one text value; it has no behaviour.
 */
namespace DaldaZa.Models
{
    public class AccesosZF
    {
        public int ID { get; set; }
        public string accesos { get; set; }
    }
}
