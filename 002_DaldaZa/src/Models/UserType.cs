/*
 * Defines a user type keyed by a caller-assigned id, with a name and an in-memory list of users.
 */
using System.Collections.Generic;
using SQLite;

namespace DaldaZa.Models
{
    public class UserType
    {
        [PrimaryKey]
        public int UserTypeId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Ignore keeps sqlite-net from mapping the list to a column, so the list is never stored.
        /// </summary>
        [Ignore]
        public List<User> Users { get; set; }

        public override int GetHashCode()
        {
            return UserTypeId;
        }
    }

}
