namespace Obtano.WP7.NativeAccess.Provision
{
    /// <summary>
    /// Applies a configuration document. No result or error comes back, so a caller cannot learn
    /// from this call whether it took effect.
    /// </summary>
    public interface IProvisionAccess
    {
        /// <summary>
        /// Provisions the specified XML (Note this method does not do any success 
        /// or error callbacks since it probably should only be used 
        /// for local interop with other VM-applications)
        /// </summary>
        /// <param name="xml">The XML.</param>
        void Provision(string xml);
    }
}
