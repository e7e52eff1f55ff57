/*
 * Holds a private SQLite connection field; the constructor performs no setup.
 */
using System;
using Console = System.Console;
using Xamarin.Forms;
using SQLite;
using DaldaZa.Models;

namespace DaldaZa.Data
{
    public class DataAccess
    {
        private SQLiteConnection connection;
        public DataAccess()
        {
        }
    }
}
