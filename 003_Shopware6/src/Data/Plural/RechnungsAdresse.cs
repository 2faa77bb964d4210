/*
 * Holds the billing address key that order searches request as an association.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;

namespace Shopware_6.Data.Plural
{
    public class RechnungsAdresse
    {
        public const string StaticKeyAlias = "billingAddress";
    }
}
