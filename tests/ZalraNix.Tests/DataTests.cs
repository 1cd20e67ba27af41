/*
 * Checks BzSQLite's proc helpers against a database in the temp folder, MemoryCacher's answers for
 * missing and computed values, and BzUpLoadFile.URLEncoding under a Chinese culture.
 */
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Threading;
using DalriZa;
using Xunit;
using ZalraNix;

/// <summary>The SQLite "proc" helpers, the memory cache and the upload helper's URL encoding.</summary>
public class DataTests
{
    [Fact]
    public void ProcHelpersRunTheirSqlText()
    {
        string cs = "Data Source=" + Path.Combine(Path.GetTempPath(), "DataTests.db") + ";Version=3;";
        // The file survives between runs, so the table is dropped and recreated to start empty.
        BzSQLite.ExecuteSql("drop table if exists t; create table t(a integer, b text)", cs);
        Assert.Equal(1, BzSQLite.ExecuteProc("insert into t values (1, 'x')", cs));
        Assert.Equal(1, BzSQLite.ExecuteProc("insert into t values (@a, @b)", new[] { new SQLiteParameter("@a", 2), new SQLiteParameter("@b", "y") }, cs));
        Assert.Equal("y", BzSQLite.GetProcSingle("select b from t where a = @a", new[] { new SQLiteParameter("@a", 2) }, cs));
        // Two rows, one from each insert; a null parameter list is accepted.
        Assert.Equal(2, BzSQLite.GetProcDataTable("select * from t", null, cs).Rows.Count);
    }

    [Fact]
    public void CacheGivesDefaultForAMissingValueTypeAndTryComputesItOnce()
    {
        // Cleared first so a value cached earlier in the process cannot change the answers.
        MemoryCacher.Delete("DataTests.n");
        Assert.Equal(0, MemoryCacher.Get<int>("DataTests.n"));
        Assert.Equal(42, MemoryCacher.Try("DataTests.n", 1, () => 42));
        // The cached 42 is answered and the second factory is never used.
        Assert.Equal(42, MemoryCacher.Try("DataTests.n", 1, () => 7));
        Assert.Null(MemoryCacher.Try<string>("DataTests.s", 1, () => null));
    }

    [Fact]
    public void UrlEncodingPercentEncodesTheAnsiBytesOfChineseText()
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN"); // ANSI code page 936, as on a Chinese Windows
        // The finally restores the thread's culture for the tests that follow.
        try { Assert.Equal("%D6%D0%CE%C4a.jpg", new BzUpLoadFile().URLEncoding("中文a.jpg")); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
    }
}
