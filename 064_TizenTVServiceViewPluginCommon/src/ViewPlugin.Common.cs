namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// Represents a JSON map node with string keys and JSON values.
    /// </summary>
    public struct JsonMapNode
    {
        /// <summary>
        /// Nothing here frees or checks the handle, and default(JsonMapNode) holds zero.
        /// </summary>
        private nint node;

        /// <summary>
        /// Initializes a new instance of the <see cref="JsonMapNode"/> structure.
        /// </summary>
        /// <param name="value">The pointer to the underlying node.</param>
        public JsonMapNode(nint value)
        {
            this.node = value;
        }

        /// <summary>
        /// Gets or sets the pointer to the underlying node.
        /// </summary>
        public nint Value
        {
            get
            {
                return this.node;
            }
            set
            {
                // As this is a struct, setting Value on a copy leaves the original and other
                // copies holding the old handle.
                this.node = value;
            }
        }

        /// <summary>
        /// Implicitly converts a <see cref="JsonMapNode"/> to an <see cref="nint"/>.
        /// </summary>
        /// <param name="jmnode">The <see cref="JsonMapNode"/> to convert.</param>
        /// <returns>The pointer to the underlying node.</returns>
        public static implicit operator nint(JsonMapNode jmnode)
        {
            return jmnode.Value;
        }

        /// <summary>
        /// Implicitly converts an <see cref="nint"/> to a <see cref="JsonMapNode"/>.
        /// </summary>
        /// <param name="jmnode">The pointer to the underlying node.</param>
        /// <returns>A new <see cref="JsonMapNode"/> instance.</returns>
        public static implicit operator JsonMapNode(nint jmnode)
        {
            // Any nint, including zero, converts without a check, and converting back gives the
            // same handle.
            return new JsonMapNode(jmnode);
        }
    }
}
