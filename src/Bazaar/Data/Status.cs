/*
 * Status codes for a Bazaar operation: negative values mark unknown, canceled or failed results,
 * zero is success, and positive values name other states such as disconnected or started.
 */
using System.Diagnostics.CodeAnalysis;
namespace Bazaar.Data {

  [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "reviewed")]
  [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "reviewed")]
  public enum Status
  {
    Unknown = -10,
    Canceled = -2,
    Failure = -1,
    Success = 0,
    Disconnected = 1,
    LoginBazaar = 3,
    UpdateBazaar = 4,
    InstallBazaar = 5,
    Started = 11,
  }

}
