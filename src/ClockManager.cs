/*
 * Keeps, per client id, a list of clock times and reports which clients have a time whose seconds
 * value matches a given moment. The container fills it through TryAdd while registering reports,
 * and the one-second tick later queries it through TryGetClientIds.
 */
namespace ReportingWithUnity
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    
    public class ClockManager
    {
        public ClockManager()
        {

        }

        private Dictionary<string, List<DateTime>> _reportClocker = new Dictionary<string, List<DateTime>>();

        public bool TryAdd(DateTime timer, string clientId)
        {
            if (!_reportClocker.ContainsKey(clientId))
                _reportClocker.Add(clientId, new List<DateTime>());

            _reportClocker[clientId].Add(timer);
            
            return true;
        }
        

        public bool TryGetClientIds(DateTime time, out List<string> clientIds)
        {
            clientIds = new List<string>();

            foreach(var report in _reportClocker)
            {
                // Only the seconds field is compared, so a clock of 12:15:05 matches any time
                // whose second is 5, whatever its hour or minute.
                var isClock = report.Value == null || report.Value.Count == 0 || !report.Value.Any(p => p.Second == time.Second) ? false : true;

                if (isClock)
                {
                    if (!clientIds.Contains(report.Key))
                    {
                        clientIds.Add(report.Key);
                    }
                }
            }

            if (clientIds.Count > 0)
                return true;
            else
                return false;
        }
    }
}
