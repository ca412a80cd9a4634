namespace com.telrania.zonk.king.view.common.components.WaitingForOpponents
{
    public class Args
    {
        public Args(int seconds, string timerTitle, string message, string description)
        {
            Seconds = seconds;
            TimerTitle = timerTitle;
            Message = message;
            Description = description;
        }

        /// <summary>
        /// The countdown's start. The popup shows it and each lower value, one second each, down to
        /// 0.
        /// </summary>
        public int Seconds { get; private set; }
        public string TimerTitle { get; private set; }
        public string Message { get; private set; }
        public string Description { get; private set; }
    }
}
