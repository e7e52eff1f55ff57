using System.Threading.Tasks;
using Xamarin.Forms;

namespace DaldaZa.Services
{
    /// <summary>
    /// Shows a message over the current page; the task ends when the user dismisses it.
    /// </summary>
    public class DialogService
    {
        public async Task ShowMessage(string title, string message)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, "Aceptar");
        }
    }
}
