/*
 * Inherits all number-range lookups and cache settings unchanged from Nummernkreise.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;


namespace Shopware_6.Data.Plural
{
    public class NummernkreiseVerkaufsKanal : Nummernkreise
    {
    }
}
