/*
 * Attribute that hands Unity's policy injection an IgnoreLogHandler with the given order; calls to
 * marked methods then skip the start and return log lines, though exceptions are still logged.
 */
namespace ReportingWithUnity.Interceptors
{
    using Microsoft.Practices.Unity;
    using Unity;
    using Microsoft.Practices.Unity.InterceptionExtension;

    public class IgnoreLogAttribute : HandlerAttribute
    {
        private readonly int _order;
        public IgnoreLogAttribute(int order = 1) // default order : 1
        {
            _order = order;
        }

        public override ICallHandler CreateHandler(IUnityContainer container)
        {
            return new IgnoreLogHandler
            {
                Order = _order // Handlers excecution order
            };
        }
    }
}
