/*
 * Bundles an email address with the backend error that came with it, for handing to a page through
 * navigation.
 */
using PagesSystem;

namespace Pages
{
    public class AccountOnLimitNavigationParameters : NavigationParameters
    {
        public string Email;
        public BackendError BackendError;

        public AccountOnLimitNavigationParameters(string email, BackendError backendError)
        {
            Email = email;
            this.BackendError = backendError;
        }
    }
}
