/*
 * Item view model wrapping CategoriasDeducciones; it adds only a parameterless constructor.
 */
using DaldaZa.Models.RRHH;

namespace DaldaZa.ViewModels
{
    public class CategoriasDeduccionesItemViewmodel : CategoriasDeducciones
    {
        public CategoriasDeduccionesItemViewmodel()
        {

        }
    }
}
