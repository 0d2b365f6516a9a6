/*
 * Call handler that adds an "IfLog" entry to the invocation context before passing the call on;
 * LoggingInterceptionBehavior only checks that the key exists, so the false value is never read.
 */
namespace ReportingWithUnity.Interceptors
{
    using Microsoft.Practices.Unity.InterceptionExtension;

    class IgnoreLogHandler : ICallHandler
    {
        private int order;

        public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
        {
            input.InvocationContext.Add("IfLog", false);
            return getNext().Invoke(input, getNext);
        }

        public int Order
        {
            get
            {
                return order;
            }

            set
            {
                order = value;
            }
        }
    }
}
