/*
 * Plain data holder of four string properties, with no logic of its own.
 */
namespace DaldaZa.Classes
{
    public class AutorReqInv
    {
        public string i_usuario { get; set; }
        public string i_req_correlativo { get; set; }
        public string i_CodBodega { get; set; }
        public string i_Opcion { get; set; }
    }
}
