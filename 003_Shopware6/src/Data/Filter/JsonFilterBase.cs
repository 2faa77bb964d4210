/*
 * Shared helpers for the JSON filter builders. CreateJTokenWriter returns a writer that indents
 * when a debugger is attached or indent is set. Compressor removes tabs, carriage returns and line
 * feeds from a string.
 */
namespace Shopware_6.Data.Filter
 {
  using System.Collections.Generic;
  using System.Text;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;

  public static class JsonFilterBase
   {
    private readonly static List<char> cx = new List<char>(3) { '\t', '\r', '\n' };

    public static JTokenWriter CreateJTokenWriter(bool indent = false)
     => new JTokenWriter { Formatting = System.Diagnostics.Debugger.IsAttached | indent ? Formatting.Indented : Formatting.None };

    /// <summary>
    /// Every tab, CR and LF is removed, including any inside string values, while spaces stay;
    /// "{\n\t\"a\": 1\n}" becomes "{\"a\": 1}". The ref argument itself is not changed.
    /// </summary>
    public static string Compressor(ref string value)
     {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < value.Length; i++)
       {
        char c = value[i];
        if (!cx.Contains(c))
         sb.Append(c);
       }
      return sb.ToString();
     }
   }
 }
