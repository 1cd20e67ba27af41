// Stand-in server: the retail back end's fingerprint paths. Prints and sign records are kept in
// memory: a print is {UserId, Finger, Type} (Type: the finger, 1-10), a sign record
// {UserId, Type, Finger, Time} (Type 1 sign in, 2 sign out).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static partial class Server
    {
        private static readonly List<JObject> Prints = new List<JObject>();
        private static readonly List<JObject> SignRecords = new List<JObject>();

        static partial void RegisterFinger()
        {
            // All users' prints; Id 0 means all, another Id that user's.
            Route("/Retail/User/GetUserFingerList", (ctx, body) =>
            {
                if (!SignedUser(ctx, out _)) return;
                int id = JObject.Parse(body).Value<int>("Id");
                lock (Prints) Ok(ctx, Prints.Where(p => id == 0 || (int)p["UserId"] == id).ToList());
            });
            Route("/Retail/User/GetMyFinger", (ctx, body) =>
            {
                if (!SignedUser(ctx, out var user)) return;
                lock (Prints) Ok(ctx, Prints.Where(p => (int)p["UserId"] == (int)user["Id"]).ToList());
            });
            // One print per user and finger: saving the same finger again replaces it.
            Route("/Retail/User/SaveUserFingerList", (ctx, body) =>
            {
                if (!SignedUser(ctx, out _)) return;
                var print = JObject.Parse(body);
                if (string.IsNullOrEmpty((string)print["Finger"])) { Fail(ctx, "指纹不能为空"); return; }
                lock (Prints)
                {
                    int i = Prints.FindIndex(p => (int)p["UserId"] == (int)print["UserId"] && (int)p["Type"] == (int)print["Type"]);
                    if (i >= 0) Prints[i] = print; else Prints.Add(print);
                }
                Ok(ctx, 1);
            });
            Route("/Retail/PharmacistSign/Insert", (ctx, body) =>
            {
                if (!SignedUser(ctx, out var user)) return;
                var posted = JObject.Parse(body);
                lock (SignRecords)
                    SignRecords.Add(new JObject { ["UserId"] = user["Id"], ["Type"] = posted["Type"], ["Finger"] = posted["Finger"], ["Time"] = DateTime.Now });
                Ok(ctx, 1);
            });
            // The signed user's sign records, oldest first.
            Route("/Retail/PharmacistSign/GetList", (ctx, body) =>
            {
                if (!SignedUser(ctx, out var user)) return;
                lock (SignRecords) Ok(ctx, SignRecords.Where(r => (int)r["UserId"] == (int)user["Id"]).ToList());
            });
        }
    }
}
