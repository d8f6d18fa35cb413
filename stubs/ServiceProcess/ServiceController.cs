// Stand-in for System.ServiceProcess.ServiceController: the Windows service control manager, which
// Mono does not implement on Linux (its ServiceController throws NotImplementedException).
// Only the members the two Cassini updaters call. A service's status is a one-line file named after
// the service in $SERVICE_STATE_DIR (default /tmp/service-state), so other processes (a test, the
// stubs/cassini-service.sh script) can set and read it. Stop/Start write StopPending/StartPending;
// a pending status older than half a second becomes Stopped/Running when read.
using System;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1, StartPending = 2, StopPending = 3, Running = 4,
        ContinuePending = 5, PausePending = 6, Paused = 7
    }

    public class ServiceController
    {
        readonly string name;

        public ServiceController(string name) { this.name = name; }

        string StateFile
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("SERVICE_STATE_DIR");
                return Path.Combine(string.IsNullOrEmpty(dir) ? "/tmp/service-state" : dir, name);
            }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                if (!File.Exists(StateFile))
                    throw new InvalidOperationException(string.Format("Service {0} was not found on computer '.'.", name));
                var status = (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(StateFile).Trim());
                if (DateTime.UtcNow - File.GetLastWriteTimeUtc(StateFile) < TimeSpan.FromMilliseconds(500))
                    return status;
                if (status == ServiceControllerStatus.StopPending) status = ServiceControllerStatus.Stopped;
                else if (status == ServiceControllerStatus.StartPending) status = ServiceControllerStatus.Running;
                else return status;
                File.WriteAllText(StateFile, status.ToString());
                return status;
            }
        }

        public void Stop()
        {
            if (Status != ServiceControllerStatus.Running)
                throw new InvalidOperationException(string.Format("Cannot stop {0} service on computer '.'.", name));
            File.WriteAllText(StateFile, "StopPending");
        }

        public void Start()
        {
            if (Status != ServiceControllerStatus.Stopped)
                throw new InvalidOperationException(string.Format("Cannot start service {0} on computer '.'.", name));
            File.WriteAllText(StateFile, "StartPending");
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            WaitForStatus(desiredStatus, TimeSpan.MaxValue);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime start = DateTime.UtcNow;
            while (Status != desiredStatus)
            {
                if (timeout != TimeSpan.MaxValue && DateTime.UtcNow - start > timeout)
                    throw new System.TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
            }
        }
    }
}
