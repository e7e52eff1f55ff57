/*
 * Result envelope: success flag, message, count, and an untyped object Result that callers must
 * cast.
 */
namespace DaldaZa.Classes
{
    public class Response
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
        public int count { get; set; }
    }
}
