/*
 * Four kinds of menu action; None is zero, so an unset value defaults to None.
 */
namespace BoostPC;

public enum MenuActionType { None, PowerShellScript, UrlShortcut, ShellLink }
