/*
 * Holds one employee's profile record as plain settable properties: identity and contact data,
 * contract and residency dates, position and unit, and salary amounts. It has no logic, so every
 * value is whatever the code that fills it assigns.
 */
using System;

namespace DaldaZa.Models
{
    public class InfoEmpleado
    {
        public int Código { get; set; }
        public string FotoEmp { get; set; }
        public string Nombres { get; set; }
        public string Genero { get; set; }
        public string Identidad { get; set; }
        /// <summary>
        /// Dates, age, seniority and money amounts are nullable, so an unset value reads as null
        /// rather than a default such as zero or DateTime.MinValue.
        /// </summary>
        public DateTime? Fecha_Inicio { get; set; }
        public DateTime? Fecha_Fin_Contrato { get; set; }
        public decimal? Edad { get; set; }
        public decimal? Antiguedad { get; set; }
        public string Puesto { get; set; }
        public string Profesión { get; set; }
        public string Plaza { get; set; }
        public string Tipo_plaza { get; set; }
        public string Unidad { get; set; }
        public string Tipo_contrato { get; set; }
        public string Nacionalidad { get; set; }
        public string Sindicalista { get; set; }
        public string Estado_civil { get; set; }
        public string RTN { get; set; }
        public string Carnet_residencia { get; set; }
        public DateTime? Vencimiento_residencia { get; set; }
        public string Pasaporte { get; set; }
        public DateTime? Vencimiento_pasaporte { get; set; }
        public string Socio_ZALVOTIA { get; set; }
        public string EmailEap { get; set; }
        public string CorreoPersonal { get; set; }
        public string CasoEmergencia { get; set; }
        public string TelefonoEmergencia { get; set; }
        public string CelularEmp { get; set; }
        public string ExtencionEmp { get; set; }
        /// <summary>
        /// Salario_Origen is a double while both equivalents below are decimal. C# has no implicit
        /// conversion between the two, so combining them needs an explicit cast.
        /// </summary>
        public double? Salario_Origen { get; set; }
        public decimal? Equi_Lempiras { get; set; }
        public decimal? Equi_Dolares { get; set; }
        public string Moneda { get; set; }
    }
}
