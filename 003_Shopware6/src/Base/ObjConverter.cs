/*
 * Fills a target from JSON only while the target is still null, so a value already set is never
 * replaced. Without JSON the target stays as it was.
 */
using Newtonsoft.Json.Linq;


namespace Shopware_6.Base
{
    public static class ObjConverter<T> where T : class, new()
    {
        /// <summary>
        /// Returns true whenever it deserialized, false when the target was already set or there
        /// was no JSON.
        /// </summary>
        public static bool Resolve(JObject jsonObjekt, ref T zielObjekt)
        {
            if (zielObjekt == null && jsonObjekt != null)
            {
                zielObjekt ??= jsonObjekt.ToObject<T>();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the existing target unchanged when it is set or when there is no JSON.
        /// </summary>
        public static T Resolve(JObject jsonObjekt, T zielObjekt)
        {
            if (zielObjekt == null && jsonObjekt != null)
            {
                zielObjekt ??= jsonObjekt.ToObject<T>();
                return zielObjekt;
            }

            return zielObjekt;
        }

        public static T[] ResolveArray(JArray jsonObjekt, T[] zielObjekt)
        {
            if (zielObjekt == null && jsonObjekt != null)
            {
                zielObjekt ??= jsonObjekt.ToObject<T[]>();
                return zielObjekt;
            }

            return zielObjekt;
        }

        /// <summary>
        /// Unlike the object variant, returns true only when deserializing actually produced a
        /// non-null array.
        /// </summary>
        public static bool ResolveArray(JArray jsonObjekt, ref T[] zielObjekt)
        {
            if (zielObjekt == null && jsonObjekt != null)
            {
                zielObjekt ??= jsonObjekt.ToObject<T[]>();
                if (zielObjekt != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
