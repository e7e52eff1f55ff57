/*
 * Wraps each DetalleReqInv row for the DetalleReq list, adding no members.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class DetalleReqInvItemViewModel : DetalleReqInv
    {
        public DetalleReqInvItemViewModel()
        {
        }
    }
}
