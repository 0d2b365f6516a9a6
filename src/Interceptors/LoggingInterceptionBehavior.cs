/*
 * Unity interception behavior that wraps each call to an intercepted report: it writes a start
 * line, times the call with a stopwatch, then writes either the exception message or the return
 * value with the elapsed time through the shared logger.
 */
namespace ReportingWithUnity.Interceptors
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Microsoft.Practices.Unity.InterceptionExtension;
    using ReportingWithUnity.Log;

    public class LoggingInterceptionBehavior : IInterceptionBehavior
    {
        public IEnumerable<Type> GetRequiredInterfaces()
        {
            return Type.EmptyTypes;
        }

        public IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            // An "IfLog" key placed by IgnoreLogHandler suppresses the start and return lines;
            // only its presence matters.
            if(!input.InvocationContext.ContainsKey("IfLog"))
            {
                WriteLog(string.Format("Invoking method {0} in Class {1}", input.MethodBase, input.Target.ToString()));
            }
            

            var stopWatch = new Stopwatch();
            stopWatch.Start();
            var methodReturn = getNext()(input, getNext);
            stopWatch.Stop();

            // A failure is logged even for methods marked to be ignored, and the return object
            // carrying the exception is passed back unchanged.
            if (methodReturn.Exception != null)
                WriteLog(string.Format("Method {0} threw an Exception {1}", input.MethodBase, methodReturn.Exception.Message));
            else
            {
                if (!input.InvocationContext.ContainsKey("IfLog"))
                {
                    WriteLog(string.Format("Method {0} in Class {1} returned {2} ; Time used {3}",
                                           input.MethodBase, input.Target.ToString(), methodReturn.ReturnValue ?? "",
                                           stopWatch.Elapsed));
                }
            }
            

            return methodReturn;
        }

        public bool WillExecute
        {
            get
            {
                return true;
            }
        }

        private void WriteLog(string message)
        {
            // The time of day is stamped when the line is queued, not when the logger prints it.
            SingletonLogger.Instance.AddLog(string.Format("{0} - {1}", DateTime.Now.ToLongTimeString(), message));

        }
    }
}
