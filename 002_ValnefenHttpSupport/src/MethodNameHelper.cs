/*
 * Builds "Owner::Name" labels. A string owner is used as is, another object gives its type name,
 * and null gives "?". For example, a Foo instance inside Load yields "Foo::Load".
 */
using System;
using System.Runtime.CompilerServices;

public static class MethodNameHelper
{
    public static string CallerMemberName(object obj, [CallerMemberName] string memberName = "")
    {
        return ((obj as string ?? obj?.GetType().Name ?? "?") + "::" + memberName).Trim();
    }

    public static string ExceptionName(object obj, Exception exc)
    {
        return ((obj as string ?? obj?.GetType().Name ?? "?") + "::" + exc.GetType().Name).Trim();
    }
}
