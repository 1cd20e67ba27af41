// Stand-in server: the retail back end's signature plans (/Retail/PicSingPlan/...), kept in memory.
// PlanType 1 is a plan saved from a position and sizes, 2 a merged plan, 0 one part of a merged plan
// (FID = the merged plan's Id).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static partial class Server
    {
        /// <summary>The plans, in the order they were made.</summary>
        public static readonly JArray Plans = new JArray();
        private static int lastPlanId;

        static partial void RegisterPlans()
        {
            Route("/Retail/PicSingPlan/GetList", (ctx, body) =>
            {
                if (!SignedUser(ctx, out _)) return;
                lock (Plans) Ok(ctx, Plans);
            });
            Route("/Retail/PicSingPlan/Set", (ctx, body) =>
            {
                if (!SignedUser(ctx, out _)) return;
                JObject posted = JObject.Parse(body);
                lock (Plans) Ok(ctx, AddPlan((string)posted["PlanName"], 1, 0, posted));
            });
            Route("/Retail/PicSingPlan/Delete", (ctx, body) =>
            {
                if (!SignedUser(ctx, out _)) return;
                int id = (int)JObject.Parse(body)["Id"];
                lock (Plans)
                {
                    var gone = Plans.Where(p => (int)p["Id"] == id || ((int)p["PlanType"] == 0 && (int)p["FID"] == id)).ToList();
                    if (!gone.Any(p => (int)p["Id"] == id)) { Fail(ctx, "方案不存在"); return; }
                    foreach (var p in gone) p.Remove();
                    Ok(ctx, 1);
                }
            });
            Route("/Retail/PicSingPlan/MergePlan", (ctx, body) =>
            {
                if (!SignedUser(ctx, out _)) return;
                JObject posted = JObject.Parse(body);
                var ids = posted["Ids"].Select(t => (int)t).ToList();
                lock (Plans)
                {
                    var parts = Plans.Where(p => (int)p["PlanType"] == 1 && ids.Contains((int)p["Id"])).Cast<JObject>().ToList();
                    if (parts.Count < 2 || parts.Count != ids.Count) { Fail(ctx, "组合方案需要至少两个已保存的方案"); return; }
                    int id = AddPlan((string)posted["PlanName"], 2, 0, parts[0]);
                    foreach (var part in parts) AddPlan(part["PlanName"] + "", 0, id, part);
                    Ok(ctx, id);
                }
            });
        }

        /// <summary>Adds a plan with the position and sizes of <paramref name="from"/> and answers its Id.</summary>
        private static int AddPlan(string name, int type, int fid, JObject from)
        {
            var plan = new JObject { ["Id"] = ++lastPlanId, ["PlanName"] = name, ["PlanType"] = type, ["FID"] = fid, ["IsCheck"] = false };
            foreach (var key in new[] { "LocationX", "LocationY", "MainPicWidth", "MainPicHeight", "SignPicWidth", "SignPicHeight" })
                plan[key] = (int)from[key];
            Plans.Add(plan);
            return lastPlanId;
        }
    }
}
