/*
 * Lazily built process-wide container that, on first use, registers one ClockManager instance,
 * enables interception and scans loaded assemblies for IReporting classes in the Reporting
 * namespace. Each such class is registered under its full name with logging interception, and its
 * ReportClock times are copied into the ClockManager under that same name. The tick can then map
 * the current second to names and resolve the matching reports by those names.
 */
namespace ReportingWithUnity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Microsoft.Practices.Unity;
    using Unity;
    using Microsoft.Practices.Unity.InterceptionExtension;
    using ReportingWithUnity.Interceptors;
    using ReportingWithUnity.Reporting;

    public class IocContainer
    {
        public static IocContainer Instance
        {
            get { return _Instance.Value; }
        }

        private IUnityContainer _container = null;

        private IocContainer()
        {
            _container = new UnityContainer();

            //register ClockManager instance
            _container.RegisterInstance(new ClockManager());

            _container.AddNewExtension<Interception>();

            RegisterAllReporting();
        }

        private void RegisterAllReporting()
        {
            // Only classes in exactly this namespace count; an IReporting class elsewhere is
            // neither registered nor clocked.
            var reportings = AllClasses.FromLoadedAssemblies()
                .Where(t => t.Namespace == "ReportingWithUnity.Reporting" && t.IsClass && t.GetInterfaces().Contains(typeof(IReporting)));

            foreach (var type in reportings)
            {
                // Naming each registration by the full type name lets ResolveReporting find it by
                // the client ids stored with the clocks, and the policy behavior is listed ahead
                // of the logging behavior so the IgnoreLog handler can mark the context first.
                _container.RegisterType(
                    typeof(IReporting), 
                    type, 
                    type.FullName,
                    new InterceptionBehavior<PolicyInjectionBehavior>(),
                    new InterceptionBehavior<LoggingInterceptionBehavior>(), 
                    new Interceptor<InterfaceInterceptor>());

                //set report clocks
                RegisterDefaultClocks(type);
            }

        }

        //register default clocks
        private void RegisterDefaultClocks(Type type)
        {

            // get attribute
            foreach (var attr in type.CustomAttributes)
            {
                if (attr.AttributeType.Equals(typeof(TimerManager.ReportClockAttribute)))
                {
                    // get constructorArgument value: "12:10:10"
                    if (attr.ConstructorArguments.Count > 0)
                    {
                        var argvalues = attr.ConstructorArguments[0];

                        // The params string array reaches reflection as a read-only collection of
                        // typed arguments, one per clock string.
                        foreach (var value in (System.Collections.ObjectModel.ReadOnlyCollection<CustomAttributeTypedArgument>)argvalues.Value)
                        {
                            var t = value.ToString().Replace("\"", "");

                            int hour, min, sec;
                            // Fixed positions assume the hh:mm:ss shape, so "12:15:05" gives hour
                            // 12, minute 15 and second 5. A string that fails any parse adds no
                            // clock, and the fixed date does not matter because only the second is
                            // matched later.
                            if (int.TryParse(t.Substring(0, 2), out hour))
                                if (int.TryParse(t.Substring(3, 2), out min))
                                    if (int.TryParse(t.Substring(6, 2), out sec))
                                        _container.Resolve<ClockManager>().TryAdd(new DateTime(2020, 12, 12, hour, min, sec), type.FullName);

                        }

                    }

                }

            }

        }

        public IEnumerable<T> ResolveReportings<T>()
        {
            return _container.ResolveAll<T>();
        }

        public T ResolveReporting<T>(string reportingId)
        {
            return _container.Resolve<T>(reportingId);
        }

        public List<string> ResolveClocks(DateTime time)
        {
            var clientIds = new List<string>();
            var clockManager = _container.Resolve<ClockManager>();

            // The boolean result is dropped; an empty list means no report is due this second.
            clockManager.TryGetClientIds(time, out clientIds);

            return clientIds;
        }

        private static readonly Lazy<IocContainer> _Instance = new Lazy<IocContainer>(() => new IocContainer(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
    }
}
