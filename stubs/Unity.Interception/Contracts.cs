// Stand-in for the unserved Unity packages with the Microsoft.Practices.Unity names, written from
// this program's callers: only the members that it calls.
namespace Microsoft.Practices.Unity.InterceptionExtension
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using global::Unity;

    public delegate IMethodReturn InvokeInterceptionBehaviorDelegate(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

    /// <summary>
    /// Each call gives the next step of the chain: the next behavior, and the target at the end.
    /// </summary>
    public delegate InvokeInterceptionBehaviorDelegate GetNextInterceptionBehaviorDelegate();

    public delegate IMethodReturn InvokeHandlerDelegate(IMethodInvocation input, GetNextHandlerDelegate getNext);

    /// <summary>
    /// Each call gives the next handler, and the rest of the behavior chain at the end.
    /// </summary>
    public delegate InvokeHandlerDelegate GetNextHandlerDelegate();

    public interface IInterceptionBehavior
    {
        IEnumerable<Type> GetRequiredInterfaces();

        IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

        bool WillExecute { get; }
    }

    public interface ICallHandler
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext);

        int Order { get; set; }
    }

    /// <summary>
    /// Put on the method of a class; PolicyInjectionBehavior runs the handler that it creates.
    /// </summary>
    public abstract class HandlerAttribute : Attribute
    {
        public abstract ICallHandler CreateHandler(IUnityContainer container);
    }

    public interface IMethodInvocation
    {
        /// <summary>
        /// New for each call; shared by the behaviors and handlers of that call.
        /// </summary>
        IDictionary<string, object> InvocationContext { get; }

        MethodBase MethodBase { get; }

        object Target { get; }
    }

    public interface IMethodReturn
    {
        object ReturnValue { get; }

        Exception Exception { get; }
    }
}
