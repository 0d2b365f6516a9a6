// Stand-in for the unserved Unity packages with the Microsoft.Practices.Unity names, written from
// this program's callers: only the members that it calls.
namespace Microsoft.Practices.Unity.InterceptionExtension
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using global::Unity;

    /// <summary>
    /// Runs the handlers that the HandlerAttributes on the target's implementing method create,
    /// by Order, then goes on to the next behavior.
    /// </summary>
    public class PolicyInjectionBehavior : IInterceptionBehavior
    {
        private readonly IUnityContainer _container;

        public PolicyInjectionBehavior(IUnityContainer container)
        {
            _container = container;
        }

        public IEnumerable<Type> GetRequiredInterfaces()
        {
            return Type.EmptyTypes;
        }

        public IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            var handlers = ImplementingMethod(input).GetCustomAttributes<HandlerAttribute>(true)
                .Select(a => a.CreateHandler(_container))
                .OrderBy(h => h.Order)
                .ToList();

            var index = 0;
            GetNextHandlerDelegate getNextHandler = null;
            getNextHandler = () => index < handlers.Count
                ? handlers[index++].Invoke
                : (InvokeHandlerDelegate)((i, next) => getNext()(i, getNext));

            return getNextHandler()(input, getNextHandler);
        }

        public bool WillExecute
        {
            get { return true; }
        }

        private static MethodInfo ImplementingMethod(IMethodInvocation input)
        {
            var method = (MethodInfo)input.MethodBase;
            var map = input.Target.GetType().GetInterfaceMap(method.DeclaringType);
            return map.TargetMethods[Array.IndexOf(map.InterfaceMethods, method)];
        }
    }
}
