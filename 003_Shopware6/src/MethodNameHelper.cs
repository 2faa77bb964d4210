/*
 * Builds labels of the form "Owner::Member". A string owner is used as it is, any other owner by
 * its runtime type name, and null as "?".
 */
using System.Runtime.CompilerServices;

public static class MethodNameHelper
 {
  public static string CallerMemberName(object obj, [CallerMemberName] string memberName = "")
   => (((obj is string s) ? s : $"{obj?.GetType().Name ?? "?"}") + $"::{memberName}").Trim();

  /// <summary>
  /// For example, ExceptionName("X", new TimeoutException()) gives "X::TimeoutException".
  /// </summary>
  public static string ExceptionName(object obj, System.Exception exc)
   => (((obj is string s) ? s : $"{obj?.GetType().Name ?? "?"}") + $"::{exc.GetType().Name}").Trim();
 }
