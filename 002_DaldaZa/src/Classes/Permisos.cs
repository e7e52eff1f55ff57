using System;
using System.Linq;

namespace DaldaZa.Classes
{
    public class Permisos
    {
        public static string[] Reglasusuario { get; set; }

        /// <summary>
        /// The input is comma-separated and parts are not trimmed, so "a, b" checks " b".
        /// Reglasusuario must be set first or this throws.
        /// </summary>
        public static bool TieneRegla(string reglas_a_verificar)
        {
            //1.Split delimitado por coma ','
            string[] reglas = reglas_a_verificar.Split(',');

            //2. Ciclo for que verifique si el permiso
            // existe en el listado de permisos del usuario
            for (int i = 0; i < reglas.Length; i++)
            {
                string reg = reglas[i];

                if (Array.Exists(Reglasusuario, reglaUsuario => reg.Equals(reglaUsuario, StringComparison.OrdinalIgnoreCase)))

                    return true;

                else if (Reglasusuario.Contains(reg))

                    return true;
            }

            return false;
        }

    }
}
