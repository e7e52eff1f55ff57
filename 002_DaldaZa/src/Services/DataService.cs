namespace DaldaZa.Services
{
    /// <summary>
    /// Local storage goes through DaldaZa.Data.DataSQLite; the screens only create this service.
    /// </summary>
    public class DataService
    {
    }
}
