/*
 * Holds one pay row of text fields and nullable amounts and derives display text, colour names and
 * a number from them. The amount getters use "N", so a null amount shows as an empty string.
 */
namespace DaldaZa.Models
{
    public class BoletaPago
    {
        public string Codigo { get; set; }
        public string Nombres { get; set; }
        public string Tipo { get; set; }
        public string Descripcion { get; set; }
        public string Mes { get; set; }
        public string Quincena { get; set; }
        public string anio { get; set; }
        public string fechainicio { get; set; }
        public decimal? tasa { get; set; }
        public string moneda { get; set; }
        public decimal? sueldo { get; set; }
        public string FechaFin { get; set; }
        public decimal? Dias { get; set; }
        public decimal? Lempiras { get; set; }
        public decimal? Dolares { get; set; }
        public decimal? Lps_Patronal { get; set; }
        public decimal? Dol_patronal { get; set; }


        public string Sueldo_b
        {
            get
            {
                return string.Format("{0:N} ",sueldo);
            }
        }

        public string DolaresDec
        {
            get
            {
                return string.Format("{0:N}",Dolares);
              
            }
        }
        public string LempirasDec
        {
            get
            {
                return string.Format("{0:N}", Lempiras);

            }
        }


        public string ColorLemp
        {
            get
            {
                // A null Lempiras makes this lifted comparison false, so null yields "Red" just
                // like a negative amount; zero counts as non-negative and gives "ForestGreen".
                if (Lempiras >= 0)
                {
                    return string.Format("ForestGreen");
                }
                return string.Format("Red");
            }
        }

        public string ColorDol
        {
            get
            {
                // Same rule for Dolares: -5 gives "Red", 0 gives "ForestGreen".
                if (Dolares >= 0)
                {
                    return string.Format("ForestGreen");
                }
                return string.Format("Red");
            }
        }

        public double SumLemp
        {
            // Converts Lempiras to text and parses it back in the current culture, so 1200.50
            // returns 1200.5; a null Lempiras gives an empty string and double.Parse throws
            // FormatException.
            get { return 0 + double.Parse(Lempiras.ToString()); }
        }


    }
}
