// Stand-in for the unserved Unity packages with the Microsoft.Practices.Unity names, written from
// this program's callers: only the members that it calls.
namespace Microsoft.Practices.Unity.InterceptionExtension
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Unity.Builder;
    using global::Unity.Extension;
    using global::Unity.Injection;
    using global::Unity.Strategies;

    /// <summary>
    /// Container extension that wraps what a registration with an interceptor builds in a proxy
    /// running that registration's behaviors.
    /// </summary>
    public class Interception : UnityContainerExtension
    {
        protected override void Initialize()
        {
            Context.Strategies.Add(new InterceptionStrategy(), UnityBuildStage.Setup);
        }

        private class InterceptionStrategy : BuilderStrategy
        {
            public override void PostBuildUp(ref BuilderContext context)
            {
                var interceptor = context.Registration?.Get(typeof(InterfaceInterceptor)) as InterfaceInterceptor;
                if (interceptor == null)
                    return;

                // Behaviors are built by the container for each object, in registration order.
                var container = context.Container;
                var behaviorTypes = (List<Type>)context.Registration.Get(typeof(IInterceptionBehavior));
                var behaviors = behaviorTypes.Select(t => (IInterceptionBehavior)container.Resolve(t, null)).ToList();

                context.Existing = interceptor.CreateProxy(context.RegistrationType, context.Existing, behaviors);
            }
        }
    }

    /// <summary>
    /// Adds behavior T to the registration's interception chain.
    /// </summary>
    public class InterceptionBehavior<T> : InjectionMember where T : IInterceptionBehavior
    {
        public override void AddPolicies<TContext, TPolicySet>(Type registeredType, Type mappedToType, string name, ref TPolicySet policies)
        {
            var behaviors = policies.Get(typeof(IInterceptionBehavior)) as List<Type> ?? new List<Type>();
            behaviors.Add(typeof(T));
            policies.Set(typeof(IInterceptionBehavior), behaviors);
        }
    }

    /// <summary>
    /// Makes interceptor T wrap what the registration builds.
    /// </summary>
    public class Interceptor<T> : InjectionMember where T : InterfaceInterceptor, new()
    {
        public override void AddPolicies<TContext, TPolicySet>(Type registeredType, Type mappedToType, string name, ref TPolicySet policies)
        {
            policies.Set(typeof(InterfaceInterceptor), new T());
        }
    }
}
