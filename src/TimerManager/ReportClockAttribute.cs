/*
 * Marks a report class with clock strings and rejects any that is not exactly eight characters
 * long; the strings are not stored, and the container reads them back through reflection.
 */
namespace ReportingWithUnity.TimerManager
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class ReportClockAttribute : Attribute
    {
        public ReportClockAttribute(params string[] dateTimes)
        {
            foreach (var dateTime in dateTimes)
            {
                if (dateTime.Length != 8)
                    throw new ArgumentException("Format is not good. 00:01:12 is a good format");
            }
        }
    }
}
