/*
 * Defines the SQLite table Parameter, which holds a base URL and an option string keyed by an
 * auto-incremented id.
 */
using SQLite;

namespace DaldaZa.Models
{
    [Table("Parameter")]
    public class Parameter
    {
        [PrimaryKey, AutoIncrement]
        public int ParameterId { get; set; }
        public string URLBase { get; set; }
        public string Option { get; set; }

        /// <summary>
        /// Uses the key as the hash, so every row not yet inserted shares hash 0.
        /// </summary>
        public override int GetHashCode()
        {
            return ParameterId;
        }
    }
}
