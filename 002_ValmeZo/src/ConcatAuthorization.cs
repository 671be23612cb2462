/*
 * Holds an access token and an ID token, and reads a user name from the first and an email from
 * the second through the JwtWebToken extension methods each time the properties are read.
 */
namespace ValmeZo
{
    public class  ConcatAuthorization
    {
        private string _AccesToken;

        public string AccesToken
        {
            get { return _AccesToken; }
            set { _AccesToken = value; }
        }

        private string _IdToken;

        public string IdToken
        {
            get { return _IdToken; }
            set { _IdToken = value; }
        }
        public ConcatAuthorization(string accessToken, string idToken)
        {
            AccesToken = accessToken;
            IdToken = idToken;
        }

        public string Username
        {
            get
            {
                // The null-conditional makes Username null, not an exception, when no access token
                // was given; Mail works the same way for IdToken.
                return AccesToken?.JwtWebTokenUserName();
            }
        }

        public string Mail
        {
            get
            {
                return IdToken?.JwtWebTokenEmail();
            }
        }
    }

}
