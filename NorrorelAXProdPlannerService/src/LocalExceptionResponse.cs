/*
 * Holds exception details as a message, a type and an activity id, and defines the exception that
 * GetToken throws when no token is returned.
 */
namespace Norrorel.AX.ProdPlanner.Service
{
    public class LocalExceptionResponse
    {
        public string Message { get; set; }
        public string ExceptionType { get; set; }
        public string ActivityId { get; set; }
    }
    public class d365ConnectionException : Exception
    {
        public d365ConnectionException(string message) : base(message) { }
    }
}
