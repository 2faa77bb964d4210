/*
 * Contract for objects that write themselves as JSON to a JTokenWriter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Shopware_6.Data.Singular
{
    public interface IToJsonString
    {
        void ToJsonString(JTokenWriter jtw);
    }
}
