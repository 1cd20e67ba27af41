// Stand-in server: the retail back end's login paths.
using System.Collections.Generic;

namespace StandInServer
{
    public static partial class Server
    {
        /// <summary>LoginId of each user that logged out, in order.</summary>
        public static readonly List<string> LoggedOut = new List<string>();

        static partial void RegisterRetail()
        {
            Route("/Retail/User/LoginOut", (ctx, body) =>
            {
                if (!SignedUser(ctx, out var user)) return;
                lock (LoggedOut) LoggedOut.Add((string)user["LoginId"]);
                Ok(ctx, 1);
            });
        }
    }
}
