/*
 * Declares a contract whose implementations supply a read-only DirectoryDB string.
 */
namespace DaldaZa.Interfaces
{
    public interface IConfig
    {
        string DirectoryDB { get; }
    }
}
