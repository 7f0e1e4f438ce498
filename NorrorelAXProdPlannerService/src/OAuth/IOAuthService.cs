/*
 * Declares the single asynchronous call that fetches an OAuth token.
 */
namespace Norrorel.AX.ProdPlanner.Service.OAuth
{ 
    public interface IOAuthService
    {
        Task<OAuthToken> GetOAuthTokenAsync();
    }
}
