using DalriZa;
using Xunit;

[Collection("server")]
public class ServerTests
{
    public ServerTests(ServerFixture server) { }

    [Fact]
    public void LoginOutIsSignedWithTheUsersKey()
    {
        BzAjax.apploginid = "admin"; BzAjax.key = "k-admin-1";
        Assert.Equal(1, BzAjax.RequestApi<int>("/Retail/User/LoginOut", ""));
        BzAjax.apploginid = "";
    }
}
