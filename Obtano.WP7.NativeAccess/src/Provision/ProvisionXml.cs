using System;
using Obtano.WP7.NativeAccess.Helper;

namespace Obtano.WP7.NativeAccess.Provision
{
    public static class ProvisionXml
    {
        /// <summary>
        /// Registers the native provisioning; it stays unavailable when the native layer does not
        /// start.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                AccessManager<IProvisionAccess>.Register(new AllDevices.ProvisionAccess());
            }
            catch (Exception)
            {
            }
        }

        public static void Provision(string xml)
        {
            AccessManager<IProvisionAccess>.Instance.Provision(xml);
        }
    }
}
