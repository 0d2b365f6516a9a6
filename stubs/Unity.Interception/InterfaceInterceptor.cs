// Stand-in for the unserved Unity packages with the Microsoft.Practices.Unity names, written from
// this program's callers: only the members that it calls.
namespace Microsoft.Practices.Unity.InterceptionExtension
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.ExceptionServices;

    /// <summary>
    /// Intercepts the calls of one interface through a System.Reflection.DispatchProxy.
    /// </summary>
    public class InterfaceInterceptor
    {
        /// <summary>
        /// CreateProxy is internal here and takes the behaviors to run, keeping those whose
        /// WillExecute is true; in Unity it is public, takes extra interfaces to add, and behaviors
        /// are added afterwards to the IInterceptingProxy it returns.
        /// </summary>
        internal object CreateProxy(Type interfaceType, object target, IEnumerable<IInterceptionBehavior> behaviors)
        {
            var proxy = (InterfaceProxy)DispatchProxy.Create(interfaceType, typeof(InterfaceProxy));
            proxy.Target = target;
            proxy.Behaviors = behaviors.Where(b => b.WillExecute).ToList();
            return proxy;
        }
    }

    internal class InterfaceProxy : DispatchProxy
    {
        internal object Target;
        internal List<IInterceptionBehavior> Behaviors;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            var input = new MethodInvocation { MethodBase = targetMethod, Target = Target, Arguments = args };

            // Each call of getNext moves one step along the chain: the behaviors, then the target.
            var index = 0;
            GetNextInterceptionBehaviorDelegate getNext = null;
            getNext = () => index < Behaviors.Count ? Behaviors[index++].Invoke : InvokeTarget;

            var methodReturn = getNext()(input, getNext);
            if (methodReturn.Exception != null)
                ExceptionDispatchInfo.Capture(methodReturn.Exception).Throw();
            return methodReturn.ReturnValue;
        }

        private static IMethodReturn InvokeTarget(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            var invocation = (MethodInvocation)input;
            try
            {
                return new MethodReturn { ReturnValue = invocation.MethodBase.Invoke(invocation.Target, invocation.Arguments) };
            }
            catch (TargetInvocationException e)
            {
                return new MethodReturn { Exception = e.InnerException };
            }
        }

        private class MethodInvocation : IMethodInvocation
        {
            public IDictionary<string, object> InvocationContext { get; } = new Dictionary<string, object>();
            public MethodBase MethodBase { get; set; }
            public object Target { get; set; }
            public object[] Arguments;
        }

        private class MethodReturn : IMethodReturn
        {
            public object ReturnValue { get; set; }
            public Exception Exception { get; set; }
        }
    }
}
