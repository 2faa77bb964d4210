namespace Shopware_6.Json
 {
  using System;

  // <summary>Member can be flagged to avoid serialization</summary>
  [Serializable]
  [System.Runtime.InteropServices.ComVisible(true)]
  public sealed class NotExportableAttribute : Attribute
   {
    /// <summary>
    /// Has no members; only the attribute's presence counts.
    /// </summary>
    public NotExportableAttribute() : base() { }
   }
 }
