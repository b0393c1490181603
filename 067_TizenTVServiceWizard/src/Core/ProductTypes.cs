namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The product types of the feature config's product.product_type: 0 is a TV (as 038's SystemConfig reads it).
    /// </summary>
    internal enum ProductTypes
    {
        PRODUCT_TYPE_TV = 0,
    }
}
