namespace DaldaZa.Models
{
    /// <summary>
    /// Section option for work orders.
    /// </summary>
    public class SeccionesOT
    {
        public string Codigo { get; set; }
        public string seccion { get; set; }
    }
}
