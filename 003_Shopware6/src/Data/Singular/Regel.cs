/*
 * Models a rule entity with a name, description, validity flag and the module areas it applies to.
 * Deserializing the areas array sets the Payment bit in Bereiche, which gives callers a typed view
 * of the raw JSON. Instances come from Laden through Cacher using the Regeln refresh interval, and
 * NotifyChanged pushes the instance back into that cache. The write and delete methods all return
 * false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Shopware_6.Data.Singular
{
    #region Public Classes

    public class Regel : Timestamps_CU, IObjectLoaderSupport, ICacher
    {
        #region Public Fields

        [JsonIgnore]
        public const string className = "Regel";
        [JsonIgnore]
        public const string StaticApiAlias = "rule";

        [JsonIgnore]
        public const string StaticOid = "ruleId";

        #endregion Public Fields

        #region Public Properties

        [JsonIgnore] public int CacheRefresh => Regeln.CacheRefresh;

        #endregion Public Properties

        #region Private Fields

        private JArray areas;
        private Rule_ModulTypes moduleTypes;

        #endregion Private Fields

        #region Public Constructors

        public Regel() : base() { }

        #endregion Public Constructors

        #region Public Enums

        /// <summary>
        /// This is a flags enum, so further areas can be combined with Payment by bitwise OR.
        /// </summary>
        [Flags]
        public enum ModulTyp
        {
            None = 0,
            Payment = 1,
        }

        #endregion Public Enums

        #region Public Properties

        [JsonIgnore]
        public override string ApiAlias => StaticApiAlias;

        [JsonProperty("areas")]
        public JArray Areas
        {
            get => areas;
            set
            {
                areas = value;

                // Converts the JSON array to strings and tests for the literal "payment"; a null
                // array or a null conversion counts as false. The bit is ORed in, so a later
                // assignment without "payment" leaves an earlier Payment bit in place.
                if (areas?.ToObject<List<string>>()?.Contains("payment") ?? false)
                    Bereiche |= ModulTyp.Payment;
            }
        }

        [JsonIgnore]
        public ModulTyp Bereiche = ModulTyp.None;

        [JsonProperty("description")]
        public string Beschreibung = "";
        public override CacheMode Cache => Regeln.CacheMode;

        [JsonIgnore]
        public bool Gültig => !Ungültig;

        [JsonProperty("moduleTypes")]
        public Rule_ModulTypes ModuleTypes
        {
            get => moduleTypes;
            set
            {
                moduleTypes = value;

                if (moduleTypes?.Types?.Contains("payment") ?? false)
                {
                }
            }
        }

        [JsonProperty("name")]
        public string Name = "";

        [JsonIgnore]
        public string UrlTerm => StaticApiAlias;

        [JsonProperty("invalid")]
        public bool Ungültig = false;

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Every change notification re-registers this instance in the Regel cache, whatever member
        /// is named, so cached lookups see the current object.
        /// </summary>
        protected override void NotifyChanged([CallerMemberName] string memberName = "") => Cacher<Regel>.AddUpdateCachedItem(this);

        protected override bool Speichern_Modifizieren()
        {
            return false;
        }

        protected override bool Speichern_Neu()
        {
            return false;
        }

        #endregion Protected Methods

        #region Public Methods

        public static Regel Laden(Guid? id)
        {
            return Cacher<Regel>.GetCachedValue_or_Reload(id, Regeln.CacheRefresh);
        }

        /// <summary>
        /// A call with only an id binds to the one-parameter overload, so this one runs only when
        /// the flag is passed. With nurGültige true, an invalid rule is returned as null; a rule
        /// that is not found is null either way.
        /// </summary>
        public static Regel Laden(Guid? id, bool nurGültige = false)
        {
            Regel x = Laden(id);
            return nurGültige && x?.Gültig == false ? null : x;
        }

        public override bool Löschen()
        {
            return false;
        }

        public override bool Speichern()
        {
            return false;
        }

        public override string ToString() => Name;

        #endregion Public Methods

        #region Public Structs

        public class Rule_ModulTypes
        {
            #region Public Fields

            [JsonProperty("types")]
            public List<string> Types;

            #endregion Public Fields

            #region Public Constructors

            public Rule_ModulTypes()
            { }

            #endregion Public Constructors
        }

        #endregion Public Structs
    }

    #endregion Public Classes

}
