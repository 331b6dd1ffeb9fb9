/*
 * Name and display label pair for a sign-in provider.
 */
namespace SPWA.DataAccess.Data.Models
{
    public class SigninProviderViewModel
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }
}
