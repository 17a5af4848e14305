/*
 * Checks logging in, logging out, locking, refusal and registration through fresh browsers,
 * seeding each account directly into 系统_用户 under its own name.
 */
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class LoginTests
{
    readonly Site site;
    public LoginTests(Site site) { this.site = site; }

    /// <summary>
    /// flag is 用户标识; 1 makes the login refuse the account, as the refusal test shows.
    /// </summary>
    static void User(string name, string level, int flag = 0) =>
        Site.Sql($"INSERT INTO 系统_用户 (用户名称,用户密码,用户级别,用户标识,部门名称,部门编码,尝试次数) VALUES ('{name}','pw','{level}',{flag},'办公室','001',0);");

    [Fact]
    public void SeededSuperUserReachesTheMenu()
    {
        var b = site.Browser();
        string page = b.Login("admin", "admin");
        // A successful login ends on the main menu.
        Assert.EndsWith("/Menu/MainMenu.aspx", b.Last.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("SubMenu1.aspx", page);
        Assert.Contains("登录", Site.Sql("SELECT 操作 FROM 系统_日志 WHERE 用户名称='admin';")[0]);
        b.Get("Default.aspx"); // 退出
        // After 退出 the menu no longer shows the user's name.
        Assert.DoesNotContain("admin", b.Get("Menu/MainMenu.aspx"));
    }

    [Fact]
    public void MenuLinksReachEveryPage()
    {
        var b = site.Browser();
        b.Login("admin", "admin");
        foreach (string menu in new[] { "SubMenu1", "SubMenu3", "SubMenu" })
            foreach (Match link in Regex.Matches(b.Get($"Menu/{menu}.aspx"), "href=\"\\.\\./([^\"]+)\""))
            {
                // Every relative "../" link in the three submenus must load without an error page;
                // the failure message names the link.
                string page = b.Get(link.Groups[1].Value);
                Assert.True(b.Last.IsSuccessStatusCode && !page.Contains("Server Error"), link.Groups[1].Value + ": " + page);
            }
    }

    [Fact]
    public void WrongPasswordsAreCountedAndLockTheAccount()
    {
        User("锁定用户", "超级用户");
        var b = site.Browser();
        // Each wrong password raises 尝试次数 by one.
        for (int i = 1; i <= 5; i++)
        {
            Assert.Contains("请输入正确的密码", b.Login("锁定用户", "wrong"));
            Assert.Equal(i.ToString(), Site.Sql("SELECT 尝试次数 FROM 系统_用户 WHERE 用户名称='锁定用户';")[0]);
        }
        // After five failures even the right password is refused.
        Assert.Contains("密码输入错误次数太多", b.Login("锁定用户", "pw"));
    }

    [Fact]
    public void EmptyNameAndDisabledUserAreRefused()
    {
        var b = site.Browser();
        Assert.Contains("用户名称不能为空", b.Login("", "admin"));
        User("停用用户", "超级用户", 1);
        Assert.Contains("请输入正确的用户名和密码", b.Login("停用用户", "pw"));
        // The database file and the program's assembly must not be served.
        foreach (string u in new[] { "App_Data/hr.db", "bin/人力资源管理.dll" })
        {
            b.Get(u);
            Assert.False(b.Last.IsSuccessStatusCode, u);
        }
    }

    [Fact]
    public void OrdinaryUserNeedsAPermissionRow()
    {
        User("普通甲", "普通用户");
        var b = site.Browser();
        Assert.Contains("缺少必要的访问权限", b.Login("普通甲", "pw"));
        // A permission row for the whole level 普通用户 is enough to let the user in.
        Site.Sql("INSERT INTO 系统_权限 (系统标识,用户级别,模块名称) VALUES ('RK_3Q516YHW2','普通用户','修改密码');");
        b.Login("普通甲", "pw");
        Assert.EndsWith("/Menu/MainMenu.aspx", b.Last.RequestMessage.RequestUri.AbsolutePath);
    }

    [Fact]
    public void RegisteringCreatesTheUser()
    {
        var b = site.Browser();
        // The name, which contains '+', is escaped twice before it reaches the handler.
        Assert.Equal("用户名可用", b.Get("Account/GetUserCount.ashx?username=" + Uri.EscapeDataString(Uri.EscapeDataString("新用户+1"))));
        string page = b.Post("Default.aspx", b.Get("Default.aspx"), ("Button2", "注册"));
        page = b.Post("Account/NewUser.aspx", page, ("TextBox1", "新用户+1"), ("TextBox2", "secret"), ("TextBox3", "secret"), ("Button1", "注册"));
        Assert.Contains("用户注册成功", page);
        // Registration fills in the department as 办公室 with code 001.
        Assert.Equal("secret|办公室|001", Site.Sql("SELECT 用户密码,部门名称,部门编码 FROM 系统_用户 WHERE 用户名称='新用户+1';")[0]);
        Assert.Equal("用户名已被注册", b.Get("Account/GetUserCount.ashx?username=" + Uri.EscapeDataString(Uri.EscapeDataString("新用户+1"))));
        // Registering the same name again is refused.
        Assert.Contains("用户名已被注册", b.Post("Account/NewUser.aspx", page, ("TextBox1", "新用户+1"), ("TextBox2", "x"), ("TextBox3", "x"), ("Button1", "注册")));
    }
}
