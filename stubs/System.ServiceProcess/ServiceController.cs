// Stand-in for the framework's System.ServiceProcess, which needs the Windows service manager.
// It holds only what Cleaner calls: GetServices lists as Running each service named in the
// environment variable RUNNING_SERVICES (names separated by ';'), in that order.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Running = 4
    }

    public class ServiceController
    {
        private readonly string _serviceName;

        private ServiceController(string serviceName)
        {
            _serviceName = serviceName;
        }

        public string ServiceName
        {
            get { return _serviceName; }
        }

        /// <summary>
        /// Every service that GetServices lists is running.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get { return ServiceControllerStatus.Running; }
        }

        /// <summary>
        /// An unset or empty RUNNING_SERVICES gives no service.
        /// </summary>
        public static ServiceController[] GetServices()
        {
            string names = Environment.GetEnvironmentVariable("RUNNING_SERVICES") ?? string.Empty;
            string[] serviceNames = names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            var services = new ServiceController[serviceNames.Length];
            for (int i = 0; i < serviceNames.Length; i++)
            {
                services[i] = new ServiceController(serviceNames[i]);
            }
            return services;
        }
    }
}
