/*
 * Callback with a login flag, registered through IApplicationRepository.SubcribeForUserLogin.
 */
namespace Talrotro.SmartClient.Util
{
    public delegate void UserLogin(bool login);
}
