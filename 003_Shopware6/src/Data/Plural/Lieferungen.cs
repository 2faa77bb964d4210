/*
 * Holds the deliveries key that order searches request as an association.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;

namespace Shopware_6.Data.Plural
{
    public class Lieferungen
    {
        public const string StaticKeyAlias = "deliveries";
    }
}
