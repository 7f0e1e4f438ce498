namespace Norrorel.AX.ProdPlanner.Contracts
{
    /// <summary>
    /// A production resource (mixer) with its own working calendar, which may be null.
    /// </summary>
    public class Mixer
    {
        public string MixerId { get; set; }
        public string Description { get; set; }
        public bool IsAvailable { get; set; }
        public Calendar Calendar { get; set; }
    }

    /// <summary>
    /// List of mixers as the ERP returns it.
    /// </summary>
    public class Mixers
    {
        public List<Mixer> MixerList { get; set; } = new List<Mixer>();

        public void AddMixer(Mixer mixer)
        {
            MixerList.Add(mixer);
        }
    }

    /// <summary>
    /// Working days of a production calendar.
    /// </summary>
    public class Calendar
    {
        public List<WorkingDay> WorkingDays { get; set; } = new List<WorkingDay>();

        public void AddDay(WorkingDay day)
        {
            WorkingDays.Add(day);
        }
    }

    public class WorkingDay
    {
        public DateTime Day { get; set; }
        public bool Opened { get; set; }
        public List<WorkingTime> WorkingTime { get; set; }
    }

    /// <summary>
    /// One working window of a day, as times of day.
    /// </summary>
    public class WorkingTime
    {
        public TimeSpan From { get; set; }
        public TimeSpan To { get; set; }
    }
}
