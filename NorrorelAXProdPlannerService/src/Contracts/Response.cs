namespace Norrorel.AX.ProdPlanner.Contracts
{
    /// <summary>
    /// Messages of an ERP call.
    /// </summary>
    public class Response
    {
        public List<OutputMessage> Messages { get; set; } = new List<OutputMessage>();

        /// <summary>
        /// The level of the most severe message; None when there is no message.
        /// </summary>
        public ErrorLevel ErrorLevel
        {
            get { return Messages.Count == 0 ? ErrorLevel.None : (ErrorLevel)Messages.Max(m => m.ErrorLevel); }
        }

        public void AddMessage(OutputMessage message)
        {
            Messages.Add(message);
        }
    }

    /// <summary>
    /// One message; ErrorLevel holds an <see cref="Contracts.ErrorLevel"/> value.
    /// </summary>
    public class OutputMessage
    {
        public int ErrorLevel { get; set; }
        public string Message { get; set; }
    }
}
