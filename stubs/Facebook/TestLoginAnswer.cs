// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines.

namespace Facebook
{
    /// <summary>
    /// How the test user answers FB.Login (FB.LoginAnswer). Only tests change it from Accept.
    /// </summary>
    public enum TestLoginAnswer
    {
        /// <summary>Signs in and grants the permissions asked for.</summary>
        Accept,

        /// <summary>Closes the dialog: no error, not signed in (or the session stays as it was).</summary>
        Cancel,

        /// <summary>The sign-in fails with an error.</summary>
        Refuse,

        /// <summary>Signs in but declines the permissions asked for.</summary>
        RefusePermissions
    }
}
