/*
 * Request-type list item that inherits Descripcion and Id_Solicitud from SolicitudInfo unchanged.
 */
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;

namespace DaldaZa.ViewModels
{
    public class SolicitudERItemViewModel : SolicitudInfo
    {
       
    }
}
