// Stand-in for System.Deployment.Application.ApplicationDeployment (ClickOnce, a host program:
// Mono's System.Deployment.dll holds none). Only the members DBMon calls. The program counts as
// network-deployed only while the environment variable CLICKONCE_DATA_DIRECTORY names a folder;
// that folder is then the deployment's data folder, and there is never an update.
using System;

namespace System.Deployment.Application {
    public sealed class ApplicationDeployment {
        private const string ENV_DATA_DIR = "CLICKONCE_DATA_DIRECTORY";

        private ApplicationDeployment() {
        }

        public static bool IsNetworkDeployed {
            get { return !String.IsNullOrEmpty(Environment.GetEnvironmentVariable(ENV_DATA_DIR)); }
        }

        public static ApplicationDeployment CurrentDeployment {
            get {
                if (!IsNetworkDeployed) {
                    throw new InvalidOperationException("アプリケーションはネットワーク配置されていません。");
                }
                return new ApplicationDeployment();
            }
        }

        public string DataDirectory {
            get { return Environment.GetEnvironmentVariable(ENV_DATA_DIR); }
        }

        public bool CheckForUpdate() {
            return false;
        }

        public bool Update() {
            return false;
        }
    }
}
