using Obtano.WP7.NativeAccess.ComWrapper.AllDevices.COM_NativeIO;

namespace Obtano.WP7.NativeAccess.Provision.AllDevices
{
    /// <summary>
    /// Provisioning through the native layer.
    /// </summary>
    public class ProvisionAccess : IProvisionAccess
    {
        public ProvisionAccess()
        {
            NativeIODllInterop.Initialize();
        }

        public void Provision(string xml)
        {
            NativeIODllInterop.Provision(xml);
        }
    }
}
