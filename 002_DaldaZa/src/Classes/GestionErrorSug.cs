/*
 * Plain data holder of string fields plus ImageArray, a byte buffer kept beside the image and
 * i_RutaImage strings. It does no validation or conversion.
 */
namespace DaldaZa.Classes
{
    public class GestionErrorSug
    {
        
        public string descripcion { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string estado { get; set; }
        public string app { get; set; }
        public string image { get; set; }
        public string cod_Ges_Rec { get; set; }
        public string i_RutaImage { get; set; }
        public byte[] ImageArray { get; set; }
    }
}
