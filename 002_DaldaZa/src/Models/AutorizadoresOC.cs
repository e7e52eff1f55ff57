namespace DaldaZa.Models
{
    /// <summary>
    /// ID is a non-nullable int, so an absent value reads as 0.
    /// </summary>
    public class AutorizadoresOC
    {
        public int ID { get; set; }
        public string mnuAut { get; set; }
        public string Descripcion { get; set; }
    }
}
