/*
 * Empty class with no members.
 */
namespace DaldaZa.ViewModels
{
    public class SolicitudesZALVOTIAItemViewModel
    {
        
    }
}
