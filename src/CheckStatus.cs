/*
 * Four check outcomes; Ok is zero, so an unset CheckStatus defaults to Ok, not Unknown.
 */
namespace BoostPC;

public enum CheckStatus { Ok, Warn, Fail, Unknown }
