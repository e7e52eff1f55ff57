/*
 * Pairs a short option value with its display text for one permission question choice.
 */
namespace DaldaZa.Models
{
    public class OpcionesPermiso
    {
        public short QuestionOptionValue { get; set; }
        public string QuestionOption { get; set; }
    }
}
